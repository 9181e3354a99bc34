/*
 * Distribution records: groups and levels with commission rates, the distributors themselves, who
 * invited whom, and commissions per order. Ids such as UserId and TotalOrderId are bare Guids with
 * no navigation, so GroupId on DistributionUser is the only database foreign key in this file.
 */
namespace QuaviNia.XTime.Shop.Entities;

public class DistributionGroup
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public decimal CommissionRate { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class DistributionLevel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int Rank { get; set; }
    public decimal CommissionRate { get; set; }
    public EnableStatus Status { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

/// <summary>分销员: a user's application and, once approved, their distributor record.</summary>
public class DistributionUser
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public string RealName { get; set; }
    public string Phone { get; set; }
    /// <summary>
    /// Optional link: ShopDbContext sets this to null when the group is deleted, instead of
    /// deleting the distributor.
    /// </summary>
    public Guid? GroupId { get; set; }
    public DistributionGroup Group { get; set; }
    public ReviewStatus ReviewStatus { get; set; }
    public EnableStatus Status { get; set; } = EnableStatus.Enabled;
    /// <summary>
    /// Unique index in ShopDbContext; SQLite allows several null codes, but a repeated non-null
    /// code fails SaveChanges.
    /// </summary>
    public string InviteCode { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class DistributionRelationship
{
    public Guid Id { get; set; }
    /// <summary>
    /// Unique, so each user has at most one relationship row and therefore one inviter.
    /// </summary>
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public Guid InviterUserId { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class DistributionCommission
{
    public Guid Id { get; set; }
    public Guid InviterUserId { get; set; }
    public Guid UserId { get; set; }
    public Guid TotalOrderId { get; set; }
    public string OrderNo { get; set; }
    public decimal OrderAmount { get; set; }
    public decimal Rate { get; set; }
    public decimal Amount { get; set; }
    public CommissionStatus Status { get; set; }
    public DateTime? SettledTime { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}
