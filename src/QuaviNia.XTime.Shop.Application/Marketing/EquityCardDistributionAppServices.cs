/*
 * Runs the equity card referral scheme: promoters with codes, buyer-to-promoter relationships,
 * commission on paid sign-ups, and levels reached by invitees or sales.
 * EquityCardDistributionManager holds the shared rules. BindAsync is called when a sign-up is
 * created and PayCommissionAsync when it is marked paid. StatisticsAsync builds the per-promoter
 * figures read by the level lookup, the admin statistics pages and exports, and the user-facing
 * ranking, peer and next-level views. The admin services keep promoters, groups and their users,
 * and levels; the user services hand out a promoter's code and show invitees and figures.
 */
using Mapster;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Distribution.Dto;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Marketing.Dto;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.Marketing;

/// <summary>Promoters' bindings, commission and figures for equity card sign-ups.</summary>
public class EquityCardDistributionManager(ShopDbContext db) : ITransientDependency
{
    /// <summary>A sign-up with an enabled promoter's code binds the buyer to that promoter once; the record follows the buyer's promoter.</summary>
    public async Task BindAsync(EquityCardRecord record, string userName)
    {
        // The promoter must be enabled and must match the record's InviterCode.
        var promoter = await db.EquityCardPromoters.FirstOrDefaultAsync(x => x.PromotionCode == record.InviterCode && x.Status == EnableStatus.Enabled);
        var relation = await db.EquityCardRelationships.FirstOrDefaultAsync(x => x.UserId == record.UserId);
        // A relationship is created only when the buyer has none yet, a matching promoter exists,
        // and that promoter is not the buyer. An existing relationship always wins, so a buyer
        // bound to P1 who signs up with P2's code stays with P1.
        if (relation == null && promoter != null && promoter.UserId != record.UserId)
        {
            relation = new EquityCardRelationship { Id = Guid.NewGuid(), UserId = record.UserId, UserName = userName, InviterUserId = promoter.UserId };
            db.EquityCardRelationships.Add(relation);
        }
        // Every later record of the buyer is attributed to the bound promoter, even one made
        // without a code, and with no relationship it stays null. A new relationship is only added
        // here and is saved by the caller.
        record.PromoterUserId = relation?.InviterUserId;
    }

    /// <summary>A paid sign-up pays its promoter the price × the rate of the level they reached.</summary>
    public async Task PayCommissionAsync(EquityCardRecord record)
    {
        // A record without a promoter keeps its commission as it is.
        if (record.PromoterUserId == null) return;
        // The figures come from saved data, so the sale being paid now does not yet count toward
        // the promoter's level. A disabled or unknown promoter gets no level and therefore a rate
        // of 0.
        var statistics = (await StatisticsAsync()).FirstOrDefault(x => x.UserId == record.PromoterUserId && x.Status == EnableStatus.Enabled);
        var level = statistics == null ? null : await db.EquityCardDistributionLevels.FirstOrDefaultAsync(x => x.Rank == statistics.LevelRank);
        // Commission is the price times the rate, rounded to 2 places with Math.Round's default of
        // rounding halves to even. For example, 199.00 × 0.15 = 29.85.
        record.CommissionAmount = Math.Round(record.Price * (level?.CommissionRate ?? 0), 2);
    }

    /// <summary>Every promoter's invitees, paid sign-ups, sales and commission, and the highest level whose invitees or sales they reached.</summary>
    public async Task<List<T>> StatisticsAsync<T>(string userName = null) where T : EquityCardUserStatisticsInfoDto, new()
    {
        // Levels are sorted from the highest rank down, so the first level met is the highest one
        // reached.
        var levels = await db.EquityCardDistributionLevels.OrderByDescending(x => x.Rank).ToListAsync();
        // Returns one row per promoter, oldest first, with the optional name filter matching a
        // substring. The counts and sums run as subqueries within the same database query, and
        // only paid records count toward sales and commission.
        var rows = await db.EquityCardPromoters.WhereIf(!string.IsNullOrWhiteSpace(userName), x => x.UserName.Contains(userName))
            .OrderBy(x => x.CreationTime).Select(x => new T
            {
                UserId = x.UserId, UserName = x.UserName, Status = x.Status,
                InviteCount = db.EquityCardRelationships.Count(r => r.InviterUserId == x.UserId),
                PaidCount = db.EquityCardRecords.Count(r => r.PromoterUserId == x.UserId && r.IsPaid),
                SalesAmount = db.EquityCardRecords.Where(r => r.PromoterUserId == x.UserId && r.IsPaid).Sum(r => r.Price),
                Commission = db.EquityCardRecords.Where(r => r.PromoterUserId == x.UserId && r.IsPaid).Sum(r => r.CommissionAmount)
            }).ToListAsync();
        foreach (var row in rows)
        {
            // A level is reached when either threshold is met. With rank 2 at 10 invitees or 5000
            // sales and rank 1 at 3 or 1000, a promoter with 4 invitees and 6000 sales gets rank 2
            // through sales. If no level is met, LevelName is null and LevelRank is 0.
            var level = levels.FirstOrDefault(x => row.InviteCount >= x.InviteCount || row.SalesAmount >= x.SalesAmount);
            (row.LevelName, row.LevelRank) = (level?.Name, level?.Rank ?? 0);
        }
        return rows;
    }

    public Task<List<EquityCardUserStatisticsInfoDto>> StatisticsAsync() => StatisticsAsync<EquityCardUserStatisticsInfoDto>();
}

public class EquityCardDistributionAdminAppService(ShopDbContext db, EquityCardDistributionManager manager) : ApplicationService, IEquityCardDistributionAdminAppService
{
    public async Task<EquityCardDistributionPromoterCreateUpdateResponseDto> AddEquityCardDistributionPromoterAsync(EquityCardDistributionPromoterCreateDto input)
    {
        // A user can be a promoter only once, checked by UserId.
        if (await db.EquityCardPromoters.AnyAsync(x => x.UserId == input.UserId)) throw new UserFriendlyException("该用户已是推广员");
        // PromotionCode is filled in by the user-codes service on the promoter's first request, as
        // long as it is still null.
        var promoter = input.Adapt(new EquityCardPromoter { Id = Guid.NewGuid() });
        db.EquityCardPromoters.Add(promoter);
        await db.SaveChangesAsync();
        return promoter.Adapt<EquityCardDistributionPromoterCreateUpdateResponseDto>();
    }

    public async Task<EquityCardDistributionPromoterCreateUpdateResponseDto> ChangeEquityCardDistributionPromoterStatusAsync(Guid userId, EquityCardDistributionPromoterStatusChangeDto input)
    {
        var promoter = await db.EquityCardPromoters.FirstOrDefaultAsync(x => x.UserId == userId) ?? throw new UserFriendlyException("推广员不存在");
        // A disabled promoter's code no longer binds new buyers and gets no commission level, but
        // existing relationships stay.
        promoter.Status = input.Status;
        await db.SaveChangesAsync();
        return promoter.Adapt<EquityCardDistributionPromoterCreateUpdateResponseDto>();
    }

    /// <summary>
    /// Figures are built for every matching promoter and then paged in memory.
    /// </summary>
    public async Task<PagedResultDto<EquityCardDistributionStatisticPageResponseDto>> GetEquityCardDistributionStatisticPageAsync(EquityCardDistributionStatisticPageRequestDto input) =>
        (await manager.StatisticsAsync<EquityCardDistributionStatisticPageResponseDto>(input.UserName)).ToPagedResult(input);

    public async Task<IActionResult> ExcelExportDistributionStatisticAsync(EquityCardDistributionStatisticPageRequestDto input) =>
        ExcelExport.File(await manager.StatisticsAsync<EquityCardDistributionStatisticPageResponseDto>(input.UserName), "equity-card-distribution-statistics");

    public async Task<EquityCardDistributionGroupsCreateResponseDto> CreateEquityCardDistributionGroupsAsync(EquityCardDistributionGroupsCreateRequestDto input)
    {
        // A blank group name throws before the group is added.
        var group = Check(input).Adapt(new EquityCardDistributionGroup { Id = Guid.NewGuid() });
        db.EquityCardDistributionGroups.Add(group);
        await db.SaveChangesAsync();
        return group.Adapt<EquityCardDistributionGroupsCreateResponseDto>();
    }

    public async Task UpdateEquityCardDistributionGroupsAsync(Guid groupId, EquityCardDistributionGroupsUpdateRequestDto input)
    {
        // Updates are checked with the create rules.
        Check(input).Adapt(await FindGroupAsync(groupId));
        await db.SaveChangesAsync();
    }

    public async Task DeleteEquityCardDistributionGroupsAsync(Guid groupId)
    {
        db.EquityCardDistributionGroups.Remove(await FindGroupAsync(groupId));
        await db.SaveChangesAsync();
    }

    public async Task<PagedResultDto<EquityCardDistributionGroupsPageResponseDto>> GetEquityCardDistributionGroupsPageAsync(EquityCardDistributionGroupsPageRequestDto input) =>
        await Groups(input.Name).ToPagedResultAsync<EquityCardDistributionGroup, EquityCardDistributionGroupsPageResponseDto>(input);

    public async Task<List<EquityCardDistributionGroupsPageResponseDto>> GetEquityCardDistributionGroupsListAsync(EquityCardDistributionGroupsListRequestDto input) =>
        (await Groups(input.Name).ToListAsync()).Adapt<List<EquityCardDistributionGroupsPageResponseDto>>();

    public async Task<EquityCardDistributionGroupsResponseDto> GetEquityCardDistributionGroupsAsync(Guid groupId) =>
        (await FindGroupAsync(groupId)).Adapt<EquityCardDistributionGroupsResponseDto>();

    public async Task<EquityCardDistributionGroupsUserCreateResponseDto> CreateEquityCardDistributionGroupsUserAsync(EquityCardDistributionGroupsUserCreateRequestDto input)
    {
        // FindGroupAsync throws for an unknown group before anything is added.
        var user = input.Adapt(new EquityCardDistributionGroupUser { Id = Guid.NewGuid(), Group = await FindGroupAsync(input.GroupId) });
        db.EquityCardDistributionGroupUsers.Add(user);
        await db.SaveChangesAsync();
        return user.Adapt<EquityCardDistributionGroupsUserCreateResponseDto>();
    }

    public async Task<PagedResultDto<EquityCardDistributionGroupsUserPageResponseDto>> GetEquityCardDistributionGroupsUserPageAsync(EquityCardDistributionGroupsUserPageRequestDto input) =>
        await db.EquityCardDistributionGroupUsers.Include(x => x.Group).WhereIf(input.GroupId.HasValue, x => x.GroupId == input.GroupId)
            .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<EquityCardDistributionGroupUser, EquityCardDistributionGroupsUserPageResponseDto>(input);

    public async Task DeleteEquityCardDistributionGroupsUserAsync(Guid groupUserId)
    {
        db.EquityCardDistributionGroupUsers.Remove(await FindGroupUserAsync(groupUserId));
        await db.SaveChangesAsync();
    }

    /// <summary>
    /// Moves the user to another group; if either the user or the group is missing, it throws
    /// before saving.
    /// </summary>
    public async Task UpdateEquityCardDistributionGroupsUserAsync(Guid groupUserId, EquityCardDistributionGroupsUserUpdateRequestDto input)
    {
        (await FindGroupUserAsync(groupUserId)).Group = await FindGroupAsync(input.GroupId);
        await db.SaveChangesAsync();
    }

    public async Task<PagedResultDto<EquityCardDistributionUserPageResponseDto>> GetEquityCardDistributionUserPageAsync(EquityCardDistributionUserPageRequestDto input)
    {
        // IsPromoter and PromoterStatus come from correlated subqueries. Status is cast to
        // nullable before FirstOrDefault, so it is null for users who are not promoters.
        return await db.EquityCardDistributionGroupUsers.WhereIf(!string.IsNullOrWhiteSpace(input.UserName), x => x.UserName.Contains(input.UserName))
            .OrderByDescending(x => x.CreationTime).Select(x => new EquityCardDistributionUserPageResponseDto
            {
                Id = x.Id, GroupId = x.GroupId, GroupName = x.Group.Name, UserId = x.UserId, UserName = x.UserName, CreationTime = x.CreationTime,
                IsPromoter = db.EquityCardPromoters.Any(p => p.UserId == x.UserId),
                PromoterStatus = db.EquityCardPromoters.Where(p => p.UserId == x.UserId).Select(p => (EnableStatus?)p.Status).FirstOrDefault()
            }).ToPagedResultAsync<EquityCardDistributionUserPageResponseDto, EquityCardDistributionUserPageResponseDto>(input);
    }

    private IQueryable<EquityCardDistributionGroup> Groups(string name) =>
        db.EquityCardDistributionGroups.WhereIf(!string.IsNullOrWhiteSpace(name), x => x.Name.Contains(name)).OrderByDescending(x => x.CreationTime);

    private async Task<EquityCardDistributionGroup> FindGroupAsync(Guid id) => await db.EquityCardDistributionGroups.FindAsync(id) ?? throw new UserFriendlyException("分组不存在");

    private async Task<EquityCardDistributionGroupUser> FindGroupUserAsync(Guid id) =>
        await db.EquityCardDistributionGroupUsers.FindAsync(id) ?? throw new UserFriendlyException("分组用户不存在");

    private static EquityCardDistributionGroupsCreateRequestDto Check(EquityCardDistributionGroupsCreateRequestDto input) =>
        string.IsNullOrWhiteSpace(input.Name) ? throw new UserFriendlyException("分组名称不能为空") : input;
}

public class EquityCardDistributionLevelsAdminAppService(ShopDbContext db) : ApplicationService, IEquityCardDistributionLevelsAdminAppService
{
    /// <summary>
    /// Lists levels by rank ascending, the reverse of the order StatisticsAsync uses to match them.
    /// </summary>
    public async Task<PagedResultDto<EquityCardDistributionLevelsPageResponseDto>> GetPageAsync(EquityCardDistributionLevelsPageRequestDto input) =>
        await db.EquityCardDistributionLevels.OrderBy(x => x.Rank).ToPagedResultAsync<EquityCardDistributionLevel, EquityCardDistributionLevelsPageResponseDto>(input);

    public async Task<EquityCardDistributionLevelResponseDto> GetAsync(Guid id) => (await FindAsync(id)).Adapt<EquityCardDistributionLevelResponseDto>();

    public async Task<EquityCardsDistributionLevelCreateResponseDto> CreateAsync(EquityCardsDistributionLevelCreateRequestDto input)
    {
        var level = Check(input).Adapt(new EquityCardDistributionLevel { Id = Guid.NewGuid() });
        db.EquityCardDistributionLevels.Add(level);
        await db.SaveChangesAsync();
        return level.Adapt<EquityCardsDistributionLevelCreateResponseDto>();
    }

    public async Task<EquityCardsDistributionLevelUpdateResponseDto> UpdateAsync(Guid id, EquityCardsDistributionLevelUpdateRequestDto input)
    {
        // Updates are checked with the create rules.
        var level = Check(input).Adapt(await FindAsync(id));
        await db.SaveChangesAsync();
        return level.Adapt<EquityCardsDistributionLevelUpdateResponseDto>();
    }

    public async Task<EquityCardsDistributionLevelDeleteResponseDto> DeleteAsync(Guid id)
    {
        var level = await FindAsync(id);
        // The next StatisticsAsync call works without this level, so promoters who held it drop to
        // a lower level or to none.
        db.EquityCardDistributionLevels.Remove(level);
        await db.SaveChangesAsync();
        return level.Adapt<EquityCardsDistributionLevelDeleteResponseDto>();
    }

    private async Task<EquityCardDistributionLevel> FindAsync(Guid id) => await db.EquityCardDistributionLevels.FindAsync(id) ?? throw new UserFriendlyException("级别不存在");

    /// <summary>
    /// The rate is a fraction from 0 to 1, so 0.1 pays 10% of the price, and both thresholds must
    /// be non-negative. Because either threshold is enough, a level with InviteCount 0 is reached
    /// by every promoter.
    /// </summary>
    private static EquityCardsDistributionLevelCreateRequestDto Check(EquityCardsDistributionLevelCreateRequestDto input) =>
        string.IsNullOrWhiteSpace(input.Name) || input.CommissionRate is < 0 or > 1 || input.InviteCount < 0 || input.SalesAmount < 0
            ? throw new UserFriendlyException("请填写级别名称、门槛和0到1之间的佣金比例") : input;
}

public class EquityCardDistributionUserCodesAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IEquityCardDistributionUserCodesAppService
{
    public async Task<EquityCardDistributionUserCodesDto> SelectAsync()
    {
        // Only an enabled promoter can get a code.
        var promoter = await db.EquityCardPromoters.FirstOrDefaultAsync(x => x.UserId == currentUser.Id && x.Status == EnableStatus.Enabled)
            ?? throw new UserFriendlyException("还不是推广员");
        // A code is made once and then reused. Random 8-hex-character candidates are tried until
        // one is not held by any other promoter, and it is saved for later calls.
        while (promoter.PromotionCode == null)
        {
            var code = Convert.ToHexString(Guid.NewGuid().ToByteArray())[..8];
            if (!await db.EquityCardPromoters.AnyAsync(x => x.PromotionCode == code)) promoter.PromotionCode = code;
        }
        await db.SaveChangesAsync();
        return new EquityCardDistributionUserCodesDto { Code = promoter.PromotionCode };
    }
}

public class EquityCardDistributionUserRelationshipAppService(ShopDbContext db, ICurrentUser currentUser, EquityCardDistributionManager manager)
    : ApplicationService, IEquityCardDistributionUserRelationshipAppService
{
    /// <summary>
    /// Lists only the current user's invitees, newest first.
    /// </summary>
    public async Task<PagedResultDto<DistributionUserRelationshipPageResponseDto>> GetPageAsync(DistributionUserRelationshipPageRequestDto input) =>
        await db.EquityCardRelationships.Where(x => x.InviterUserId == currentUser.Id).OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<EquityCardRelationship, DistributionUserRelationshipPageResponseDto>(input);

    /// <summary>
    /// Looks up any promoter by id, disabled ones included, from the full statistics list.
    /// </summary>
    public async Task<EquityCardUserStatisticsInfoDto> SelectAsync(Guid id) =>
        (await manager.StatisticsAsync()).FirstOrDefault(x => x.UserId == id) ?? throw new UserFriendlyException("推广员不存在");

    public async Task<PagedResultDto<EquityCardUserStatisticsInfoPageResponseDto>> GetPageAsync(EquityCardUserStatisticsInfoPageRequestDto input) =>
        (await manager.StatisticsAsync<EquityCardUserStatisticsInfoPageResponseDto>(input.UserName)).ToPagedResult(input);

    public async Task<PagedResultDto<EquityCardDistributionUserRelationshipDetailPageResponseDto>> SelectAsync(EquityCardDistributionUserRelationshipDetailRequestDto input)
    {
        // Ranks every promoter by sales and then by invitees, both descending. Ranking is the
        // 1-based position in that order, so ties still get different numbers.
        var ranked = (await manager.StatisticsAsync<EquityCardDistributionUserRelationshipDetailPageResponseDto>())
            .OrderByDescending(x => x.SalesAmount).ThenByDescending(x => x.InviteCount).ToList();
        ranked.ForEach(x => x.Ranking = ranked.IndexOf(x) + 1);
        return ranked.ToPagedResult(input);
    }

    public async Task<PagedResultDto<EquityCardDistributionUserRelationshipFriendPageResponseDto>> SelectAsync(EquityCardDistributionUserRelationshipFriendRequestDto input)
    {
        // The caller must be a promoter, enabled or not, to appear in the list.
        var all = await manager.StatisticsAsync<EquityCardDistributionUserRelationshipFriendPageResponseDto>();
        var mine = all.FirstOrDefault(x => x.UserId == currentUser.Id) ?? throw new UserFriendlyException("还不是推广员");
        // Peers are the other promoters at the caller's LevelRank; a caller with no level, rank 0,
        // sees the others that also have none.
        return all.Where(x => x.LevelRank == mine.LevelRank && x.UserId != mine.UserId).ToList().ToPagedResult(input);
    }

    public async Task<EquityCardUserLevelDetailInfoDto> SelectLevelDetailAsync(Guid id)
    {
        var detail = (await manager.StatisticsAsync<EquityCardUserLevelDetailInfoDto>()).FirstOrDefault(x => x.UserId == id) ?? throw new UserFriendlyException("推广员不存在");
        // The next level is the lowest rank above the current one. At the top level there is none,
        // and all three next-level fields are null.
        var next = await db.EquityCardDistributionLevels.Where(x => x.Rank > detail.LevelRank).OrderBy(x => x.Rank).FirstOrDefaultAsync();
        (detail.NextLevelName, detail.NextInviteCount, detail.NextSalesAmount) = (next?.Name, next?.InviteCount, next?.SalesAmount);
        return detail;
    }
}
