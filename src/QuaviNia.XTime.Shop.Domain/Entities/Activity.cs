/*
 * Plain classes that ShopDbContext maps for relay group buys, activity pages and prize games. The
 * two child lists, Skus and Prizes, link to their owner through a shadow foreign key that EF Core
 * adds by convention, since neither child class has an owner id. Every CreationTime defaults to
 * the local DateTime.Now when the object is built.
 */
namespace QuaviNia.XTime.Shop.Entities;

/// <summary>接力拼: a distributor's relay group buy; deleted ones stay as rows (IsDeleted).</summary>
public class ShopGroupSolitaire
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string Title { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public bool IsPublic { get; set; }
    public EnableStatus Status { get; set; } = EnableStatus.Enabled;
    /// <summary>
    /// ShopDbContext's query filter leaves rows with this set out of LINQ queries on the set unless
    /// IgnoreQueryFilters() is used.
    /// </summary>
    public bool IsDeleted { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
    public List<ShopGroupSolitaireSku> Skus { get; set; } = [];
}

public class ShopGroupSolitaireSku
{
    public Guid Id { get; set; }
    public Guid SkuId { get; set; }
    public decimal Price { get; set; }
}

public class ShopActivityPage
{
    public Guid Id { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public bool IsPublished { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class ProbabilityGame
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public EnableStatus Status { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
    public List<ProbabilityGamePrize> Prizes { get; set; } = [];
}

public class ProbabilityGamePrize
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int Stock { get; set; }
    public decimal Probability { get; set; }
}

public class ProbabilityGameRecord
{
    public Guid Id { get; set; }
    /// <summary>
    /// GameId has no navigation, so EF Core makes no foreign key and the database does not check
    /// that the game exists.
    /// </summary>
    public Guid GameId { get; set; }
    public Guid UserId { get; set; }
    public Guid? PrizeId { get; set; }
    public string PrizeName { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}
