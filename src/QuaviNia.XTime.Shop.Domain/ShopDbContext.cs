/*
 * Entity Framework Core context over the shop's SQLite database. It holds one set per entity and a
 * convention that stores every decimal property as a double. OnModelCreating adds the unique
 * indexes, one delete rule and the soft-delete filter that the entities rely on. Relationships not
 * named here come from EF Core conventions, built from each pair of id and navigation properties
 * in the entity classes. ShopDomainModule registers this context and creates the schema at
 * start-up.
 */
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;

namespace QuaviNia.XTime.Shop;

/// <summary>
/// Options, including the SQLite connection, come from the AddDbContext registration in
/// ShopDomainModule.
/// </summary>
public class ShopDbContext(DbContextOptions<ShopDbContext> options) : DbContext(options)
{
    public DbSet<Supplier> Suppliers => Set<Supplier>();
    public DbSet<ShopGoods> Goods => Set<ShopGoods>();
    public DbSet<ShopGoodsSku> GoodsSkus => Set<ShopGoodsSku>();
    public DbSet<ShopGoodsCollect> GoodsCollects => Set<ShopGoodsCollect>();
    public DbSet<ShopTotalOrder> TotalOrders => Set<ShopTotalOrder>();
    public DbSet<ShopOrder> Orders => Set<ShopOrder>();
    public DbSet<ShopOrderGoods> OrderGoods => Set<ShopOrderGoods>();
    public DbSet<ShopAfterSalesOrder> AfterSalesOrders => Set<ShopAfterSalesOrder>();
    public DbSet<ShopOrderGoodsReview> OrderGoodsReviews => Set<ShopOrderGoodsReview>();
    public DbSet<ShopTotalOrderInvoice> TotalOrderInvoices => Set<ShopTotalOrderInvoice>();
    public DbSet<ShopCoupon> Coupons => Set<ShopCoupon>();
    public DbSet<ShopUserCoupon> UserCoupons => Set<ShopUserCoupon>();
    public DbSet<ShopMarketing> Marketings => Set<ShopMarketing>();
    public DbSet<ShopMarketingConfig> MarketingConfigs => Set<ShopMarketingConfig>();
    public DbSet<DistributionGroup> DistributionGroups => Set<DistributionGroup>();
    public DbSet<DistributionLevel> DistributionLevels => Set<DistributionLevel>();
    public DbSet<DistributionUser> DistributionUsers => Set<DistributionUser>();
    public DbSet<DistributionRelationship> DistributionRelationships => Set<DistributionRelationship>();
    public DbSet<DistributionCommission> DistributionCommissions => Set<DistributionCommission>();
    public DbSet<ShopGroupSolitaire> GroupSolitaires => Set<ShopGroupSolitaire>();
    public DbSet<ShopActivityPage> ActivityPages => Set<ShopActivityPage>();
    public DbSet<ProbabilityGame> ProbabilityGames => Set<ProbabilityGame>();
    public DbSet<ProbabilityGamePrize> ProbabilityGamePrizes => Set<ProbabilityGamePrize>();
    public DbSet<ProbabilityGameRecord> ProbabilityGameRecords => Set<ProbabilityGameRecord>();
    public DbSet<Equity> Equities => Set<Equity>();
    public DbSet<EquityCard> EquityCards => Set<EquityCard>();
    public DbSet<EquityCardRecord> EquityCardRecords => Set<EquityCardRecord>();
    public DbSet<EquityCardExchange> EquityCardExchanges => Set<EquityCardExchange>();
    public DbSet<EquityCardExchangeCode> EquityCardExchangeCodes => Set<EquityCardExchangeCode>();
    public DbSet<EquityCardPromoter> EquityCardPromoters => Set<EquityCardPromoter>();
    public DbSet<EquityCardDistributionGroup> EquityCardDistributionGroups => Set<EquityCardDistributionGroup>();
    public DbSet<EquityCardDistributionGroupUser> EquityCardDistributionGroupUsers => Set<EquityCardDistributionGroupUser>();
    public DbSet<EquityCardDistributionLevel> EquityCardDistributionLevels => Set<EquityCardDistributionLevel>();
    public DbSet<EquityCardRelationship> EquityCardRelationships => Set<EquityCardRelationship>();
    public DbSet<UserAddress> UserAddresses => Set<UserAddress>();
    public DbSet<UserInvoiceTitle> UserInvoiceTitles => Set<UserInvoiceTitle>();
    public DbSet<UserWithdrawal> UserWithdrawals => Set<UserWithdrawal>();
    public DbSet<SignInRule> SignInRules => Set<SignInRule>();
    public DbSet<UserSignIn> UserSignIns => Set<UserSignIn>();
    public DbSet<PointsMallActivity> PointsMallActivities => Set<PointsMallActivity>();
    public DbSet<PointsMallActivitySku> PointsMallActivitySkus => Set<PointsMallActivitySku>();
    public DbSet<BfAccount> BfAccounts => Set<BfAccount>();
    public DbSet<LinkedMallOrder> LinkedMallOrders => Set<LinkedMallOrder>();

    protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
    {
        // SQLite has no decimal type: amounts are stored as REAL so that they can be compared and summed in queries.
        configurationBuilder.Properties<decimal>().HaveConversion<double>();
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // A duplicate value in any of these unique indexes fails SaveChanges with a
        // DbUpdateException.
        modelBuilder.Entity<Supplier>().HasIndex(x => x.Code).IsUnique();
        modelBuilder.Entity<ShopGoodsSku>().HasIndex(x => x.Code).IsUnique();
        modelBuilder.Entity<ShopOrderGoodsReview>().HasIndex(x => x.OrderGoodsId).IsUnique();
        // GroupId is nullable, so the link is optional. SetNull makes both the database and
        // tracked entities clear GroupId when a group is deleted; EF Core's default for optional
        // links would clear only the tracked ones.
        modelBuilder.Entity<DistributionUser>().HasOne(x => x.Group).WithMany().OnDelete(DeleteBehavior.SetNull);
        // SQLite treats nulls as distinct in a unique index, so many distributors may have no
        // invite code.
        modelBuilder.Entity<DistributionUser>().HasIndex(x => x.InviteCode).IsUnique();
        // Allows at most one relationship row per user, so a user can have only one inviter.
        modelBuilder.Entity<DistributionRelationship>().HasIndex(x => x.UserId).IsUnique();
        // Deleted relays are left out of every LINQ query on GroupSolitaires, including Count and
        // Any; IgnoreQueryFilters() brings them back.
        modelBuilder.Entity<ShopGroupSolitaire>().HasQueryFilter(x => !x.IsDeleted);
        modelBuilder.Entity<EquityCardExchangeCode>().HasIndex(x => x.Code).IsUnique();
    }
}
