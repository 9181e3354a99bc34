/*
 * Admin endpoints for distribution. The first service handles distributors: paging, enable status,
 * one-time review and group assignment. It also handles groups with their commission rates, and
 * distributor statistics for a page, a single record and an Excel export, all from one Statistics
 * projection. The other services manage distribution levels and page commission records. Lookups
 * go through FindUserAsync and FindGroupAsync, which raise user-facing errors for unknown ids.
 * Writes to distributors end in SetGroupAsync and SaveUserAsync, which save and map the result.
 */
using Mapster;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Distribution.Dto.Admin;
using QuaviNia.XTime.Shop.Entities;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Distribution;

public class DistributionAdminAppService(ShopDbContext db) : ApplicationService, IDistributionAdminAppService
{
    /// <summary>
    /// Group is included for mapping. Each filter applies only when its input field is set.
    /// </summary>
    public async Task<PagedResultDto<DistributionGroupsUserPageResponseDto>> GetDistributionGroupsUserPageAsync(DistributionGroupsUserPageRequestDto input) =>
        await db.DistributionUsers.Include(x => x.Group)
            .WhereIf(!string.IsNullOrWhiteSpace(input.UserName), x => x.UserName.Contains(input.UserName))
            .WhereIf(input.GroupId.HasValue, x => x.GroupId == input.GroupId)
            .WhereIf(input.Status.HasValue, x => x.Status == input.Status)
            .WhereIf(input.ReviewStatus.HasValue, x => x.ReviewStatus == input.ReviewStatus)
            .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<DistributionUser, DistributionGroupsUserPageResponseDto>(input);

    /// <summary>
    /// Changes only the enable status; the review state is left as it is.
    /// </summary>
    public async Task<CreateUpdateDistributionGroupsUserResponseDto> UpdateStatusAsync(DistributionGroupsUserUpdateStatusDto input)
    {
        var user = await FindUserAsync(input.Id);
        user.Status = input.Status;
        return await SaveUserAsync(user);
    }

    public async Task<CreateUpdateDistributionGroupsUserResponseDto> UpdateReviewStatusAsync(DistributionGroupsUserUpdateReviewStatusDto input)
    {
        var user = await FindUserAsync(input.Id);
        // A review happens once: only a Pending record can be reviewed, and only to a non-Pending
        // value. Approved to Rejected throws, and so does Pending to Pending.
        if (user.ReviewStatus != ReviewStatus.Pending || input.ReviewStatus == ReviewStatus.Pending) throw new UserFriendlyException("该申请已审核");
        user.ReviewStatus = input.ReviewStatus;
        // The group is optional at review; a null GroupId keeps the current one.
        return await SetGroupAsync(user, input.GroupId);
    }

    /// <summary>
    /// Changes only the group, and a null GroupId just saves the record unchanged.
    /// </summary>
    public async Task<CreateUpdateDistributionGroupsUserResponseDto> UpdateAsync(DistributionGroupsUserUpdateDto input) =>
        await SetGroupAsync(await FindUserAsync(input.Id), input.GroupId);

    public async Task<DistributionGroupsUserDto> SelectAsync(Guid id) => (await FindUserAsync(id)).Adapt<DistributionGroupsUserDto>();

    public async Task<PagedResultDto<DistributionGroupsPageResponseDto>> GetDistributionGroupsPageAsync(DistributionGroupsPageRequestDto input) =>
        await db.DistributionGroups.WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name))
            .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<DistributionGroup, DistributionGroupsPageResponseDto>(input);

    public async Task<CreateUpdateDistributionGroupsResponseDto> CreateAsync(DistributionGroupCreateRequestDto input)
    {
        // Check runs before anything is built or tracked, so invalid input adds nothing to the
        // context.
        var group = Check(input).Adapt(new DistributionGroup { Id = Guid.NewGuid() });
        db.DistributionGroups.Add(group);
        await db.SaveChangesAsync();
        return group.Adapt<CreateUpdateDistributionGroupsResponseDto>();
    }

    public async Task UpdateDistributionGroupsAsync(Guid groupId, DistributionGroupsUpdateRequestDto input)
    {
        // Check is evaluated before the group is loaded, so bad input fails before the lookup. The
        // update DTO must be usable as the create DTO.
        Check(input).Adapt(await FindGroupAsync(groupId));
        await db.SaveChangesAsync();
    }

    public async Task DeleteDistributionGroupsAsync(Guid groupId)
    {
        db.DistributionGroups.Remove(await FindGroupAsync(groupId));
        await db.SaveChangesAsync();
    }

    public async Task<PagedResultDto<DistributionUserStatisticsPageResponseDto>> GetDistributionUserStatiticsInfoPageAsync(DistributionUserStatiticsInfoPageRequestDto input) =>
        await Statistics(input.UserName).ToPagedResultAsync<DistributionUserStatisticsDto, DistributionUserStatisticsPageResponseDto>(input);

    /// <summary>
    /// A null username skips the name filter. The match is on the distributor record's Id, not its
    /// UserId, and non-approved distributors are reported as missing.
    /// </summary>
    public async Task<DistributionUserStatisticsDto> SelectStatisticsAsync(Guid id) =>
        await Statistics(null).FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("分销员不存在");

    /// <summary>
    /// Exports the whole filtered list without paging, as distribution-statistics.xlsx.
    /// </summary>
    public async Task<IActionResult> DistributionUserStatisticsExportAsync(DistributionUserStatiticsInfoPageRequestDto input) =>
        ExcelExport.File(await Statistics(input.UserName).ToListAsync(), "distribution-statistics");

    /// <summary>Per approved distributor: invitees, commissioned orders and commission, cancelled ones left out.</summary>
    private IQueryable<DistributionUserStatisticsDto> Statistics(string userName) =>
        db.DistributionUsers.Where(x => x.ReviewStatus == ReviewStatus.Approved)
            .WhereIf(!string.IsNullOrWhiteSpace(userName), x => x.UserName.Contains(userName))
            .OrderByDescending(x => x.CreationTime)
            .Select(x => new DistributionUserStatisticsDto
            {
                Id = x.Id, UserId = x.UserId, UserName = x.UserName,
                InviteCount = db.DistributionRelationships.Count(r => r.InviterUserId == x.UserId),
                OrderCount = db.DistributionCommissions.Count(c => c.InviterUserId == x.UserId && c.Status != CommissionStatus.Cancelled),
                Commission = db.DistributionCommissions.Where(c => c.InviterUserId == x.UserId && c.Status != CommissionStatus.Cancelled).Sum(c => c.Amount)
            });

    /// <summary>
    /// Group is included so that SetGroupAsync and the mapped responses see the current group.
    /// </summary>
    private async Task<DistributionUser> FindUserAsync(Guid id) =>
        await db.DistributionUsers.Include(x => x.Group).FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("分销员不存在");

    private async Task<DistributionGroup> FindGroupAsync(Guid id) => await db.DistributionGroups.FindAsync(id) ?? throw new UserFriendlyException("分组不存在");

    private async Task<CreateUpdateDistributionGroupsUserResponseDto> SetGroupAsync(DistributionUser user, Guid? groupId)
    {
        // A given group id must exist or the lookup throws. Without one, the existing group stays.
        user.Group = groupId.HasValue ? await FindGroupAsync(groupId.Value) : user.Group;
        return await SaveUserAsync(user);
    }

    /// <summary>
    /// Saves every pending change in the context, then maps the saved distributor.
    /// </summary>
    private async Task<CreateUpdateDistributionGroupsUserResponseDto> SaveUserAsync(DistributionUser user)
    {
        await db.SaveChangesAsync();
        return user.Adapt<CreateUpdateDistributionGroupsUserResponseDto>();
    }

    /// <summary>
    /// The rate range is inclusive: 0 and 1 pass, 1.05 and -0.1 fail.
    /// </summary>
    private static DistributionGroupCreateRequestDto Check(DistributionGroupCreateRequestDto input) =>
        string.IsNullOrWhiteSpace(input.Name) || input.CommissionRate is < 0 or > 1 ? throw new UserFriendlyException("请填写分组名称和0到1之间的佣金比例") : input;
}

public class DistributionLevelsAdminAppService(ShopDbContext db) : ApplicationService, IDistributionLevelsAdminAppService
{
    /// <summary>
    /// Levels are listed by Rank ascending, not by creation time.
    /// </summary>
    public async Task<PagedResultDto<GetDistributionLevelPageResponseDto>> GetDistributionLevelPageAsync(GetDistributionLevelPageRequestDto input) =>
        await db.DistributionLevels.WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name))
            .OrderBy(x => x.Rank).ToPagedResultAsync<DistributionLevel, GetDistributionLevelPageResponseDto>(input);

    public async Task<CreateDistributionLevelResponseDto> CreateDistributionLevelAsync(CreateDistributionLevelRequestDto input)
    {
        var level = Check(input).Adapt(new DistributionLevel { Id = Guid.NewGuid() });
        db.DistributionLevels.Add(level);
        await db.SaveChangesAsync();
        return level.Adapt<CreateDistributionLevelResponseDto>();
    }

    public async Task UpdateDistributionLevelAsync(Guid id, UpdateDistributionLevelRequestDto input)
    {
        // Same order as for groups: the input is checked, then the level is loaded and
        // overwritten.
        Check(input).Adapt(await FindAsync(id));
        await db.SaveChangesAsync();
    }

    public async Task DeleteDistributionLevelAsync(Guid id)
    {
        db.DistributionLevels.Remove(await FindAsync(id));
        await db.SaveChangesAsync();
    }

    public async Task<GetDistributionLevelResponseDto> GetDistributionLevelAsync(Guid id) => (await FindAsync(id)).Adapt<GetDistributionLevelResponseDto>();

    /// <summary>
    /// Only the status changes, so Check is not applied.
    /// </summary>
    public async Task UpdateDistributionLevelStatusAsync(Guid id, UpdateDistributionLevelStatusRequestDto input)
    {
        (await FindAsync(id)).Status = input.Status;
        await db.SaveChangesAsync();
    }

    private async Task<DistributionLevel> FindAsync(Guid id) => await db.DistributionLevels.FindAsync(id) ?? throw new UserFriendlyException("分销级别不存在");

    /// <summary>
    /// Same rules as for groups: a non-blank name and a rate from 0 to 1 inclusive.
    /// </summary>
    private static CreateDistributionLevelRequestDto Check(CreateDistributionLevelRequestDto input) =>
        string.IsNullOrWhiteSpace(input.Name) || input.CommissionRate is < 0 or > 1 ? throw new UserFriendlyException("请填写级别名称和0到1之间的佣金比例") : input;
}

public class ShopDistributionAdminAppService(ShopDbContext db) : ApplicationService, IShopDistributionAdminAppService
{
    /// <summary>
    /// Status and inviter filters are optional. Rows come newest first.
    /// </summary>
    public async Task<PagedResultDto<ShopDistributionCommissionPageResponseDto>> GetShopDistributionCommissionPageAsync(ShopDistributionCommissionPageRequestDto input) =>
        await db.DistributionCommissions.WhereIf(input.Status.HasValue, x => x.Status == input.Status)
            .WhereIf(input.InviterUserId.HasValue, x => x.InviterUserId == input.InviterUserId)
            .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<DistributionCommission, ShopDistributionCommissionPageResponseDto>(input);
}
