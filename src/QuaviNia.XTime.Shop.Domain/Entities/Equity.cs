/*
 * Membership cards built from equities, their sale records, batches of exchange codes, and the
 * promoters, groups, levels and invite links used to sell them. Three pairs carry a real foreign
 * key with a navigation: a sale record to its card, a code to its batch, and a group member to its
 * group. Other ids, such as UserId and EquityCardExchange.EquityCardId, are plain Guids that the
 * database does not check.
 */
namespace QuaviNia.XTime.Shop.Entities;

public class Equity
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class EquityCard
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public decimal Price { get; set; }
    public int ValidDays { get; set; }
    /// <summary>
    /// A list of primitives, which EF Core stores in a single column of the card's row, so these
    /// ids are not foreign keys to Equity.
    /// </summary>
    public List<Guid> EquityIds { get; set; } = [];
    public List<string> SignUpFields { get; set; } = [];
    public EnableStatus Status { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class EquityCardRecord
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public Guid EquityCardId { get; set; }
    /// <summary>
    /// Required link, so by EF Core's default cascade, deleting a card also deletes its sale
    /// records.
    /// </summary>
    public EquityCard EquityCard { get; set; }
    public decimal Price { get; set; }
    public string AdditionalInformation { get; set; }
    public string InviterCode { get; set; }
    public Guid? PromoterUserId { get; set; }
    public decimal CommissionAmount { get; set; }
    public string PayAppId { get; set; }
    public string TradeNo { get; set; }
    public bool IsPaid { get; set; }
    public DateTime? PayTime { get; set; }
    public DateTime? ExpireTime { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

/// <summary>兑换码批次</summary>
public class EquityCardExchange
{
    public Guid Id { get; set; }
    public Guid EquityCardId { get; set; }
    public int Count { get; set; }
    public DateTime ExpireTime { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
    /// <summary>
    /// Inverse of EquityCardExchangeCode.Exchange; the codes point back through ExchangeId, and
    /// deleting a batch cascades to its codes.
    /// </summary>
    public List<EquityCardExchangeCode> Codes { get; set; } = [];
}

public class EquityCardExchangeCode
{
    public Guid Id { get; set; }
    public Guid ExchangeId { get; set; }
    public EquityCardExchange Exchange { get; set; }
    /// <summary>
    /// Unique index in ShopDbContext, so a repeated code fails SaveChanges.
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    /// Both are nullable, so a code can exist with neither a user nor a time set.
    /// </summary>
    public Guid? UsedUserId { get; set; }
    public DateTime? UsedTime { get; set; }
}

/// <summary>权益卡推广员</summary>
public class EquityCardPromoter
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public EnableStatus Status { get; set; }
    public string PromotionCode { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class EquityCardDistributionGroup
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class EquityCardDistributionGroupUser
{
    public Guid Id { get; set; }
    public Guid GroupId { get; set; }
    public EquityCardDistributionGroup Group { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class EquityCardDistributionLevel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int Rank { get; set; }
    public int InviteCount { get; set; }
    public decimal SalesAmount { get; set; }
    public decimal CommissionRate { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class EquityCardRelationship
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public Guid InviterUserId { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}
