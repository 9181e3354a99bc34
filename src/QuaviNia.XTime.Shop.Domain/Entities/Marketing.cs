/*
 * Coupons and the copies that users hold, plus marketing campaigns whose configs set a price, a
 * stock and limits for each SKU. ShopUserCoupon and ShopMarketingConfig hold required links to
 * their coupon, campaign and SKU, so EF Core's default cascade deletes them when any of these is
 * deleted.
 */
namespace QuaviNia.XTime.Shop.Entities;

public class ShopCoupon
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public CouponType Type { get; set; }
    public decimal Threshold { get; set; }
    public decimal Amount { get; set; }
    public decimal DiscountRate { get; set; }
    /// <summary>
    /// Stored as a single column of the coupon's row, so these ids are not foreign keys to
    /// ShopGoodsSku.
    /// </summary>
    public List<Guid> SkuIds { get; set; } = [];
    public int TotalCount { get; set; }
    public int ReceivedCount { get; set; }
    public int LimitPerUser { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public EnableStatus Status { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class ShopUserCoupon
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public Guid CouponId { get; set; }
    public ShopCoupon Coupon { get; set; }
    /// <summary>
    /// Nullable and without a navigation, so the database neither requires an order here nor checks
    /// one.
    /// </summary>
    public Guid? TotalOrderId { get; set; }
    public DateTime? UsedTime { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class ShopMarketing
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public MarketingType Type { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public EnableStatus Status { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
    public List<ShopMarketingConfig> Configs { get; set; } = [];
}

public class ShopMarketingConfig
{
    public Guid Id { get; set; }
    public Guid MarketingId { get; set; }
    public ShopMarketing Marketing { get; set; }
    public Guid SkuId { get; set; }
    public ShopGoodsSku Sku { get; set; }
    public decimal ActivityPrice { get; set; }
    public int Stock { get; set; }
    public int LimitCount { get; set; }
    public int GroupSize { get; set; }
}
