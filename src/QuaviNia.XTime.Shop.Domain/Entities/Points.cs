/*
 * Points features: sign-in rules per site, each user's sign-in days, and points-mall campaigns
 * that price SKUs in points and keep their own stock.
 */
namespace QuaviNia.XTime.Shop.Entities;

/// <summary>签到规则: the points for a day of a sign-in streak at a site.</summary>
public class SignInRule
{
    public Guid Id { get; set; }
    public string SiteCode { get; set; }
    public int Day { get; set; }
    public int Points { get; set; }
}

public class UserSignIn
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    /// <summary>
    /// A full DateTime, so matching a calendar day means dropping or ignoring the time part.
    /// </summary>
    public DateTime Date { get; set; }
    public int Day { get; set; }
    public int Points { get; set; }
    public bool IsSupplement { get; set; }
}

public class PointsMallActivity
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public EnableStatus Status { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
    public List<PointsMallActivitySku> Skus { get; set; } = [];
}

public class PointsMallActivitySku
{
    public Guid Id { get; set; }
    public Guid ActivityId { get; set; }
    /// <summary>
    /// ActivityId and SkuId are both required links, so deleting the activity or the SKU deletes
    /// this row through EF Core's default cascade.
    /// </summary>
    public PointsMallActivity Activity { get; set; }
    public Guid SkuId { get; set; }
    public ShopGoodsSku Sku { get; set; }
    public int Points { get; set; }
    public int Stock { get; set; }
}
