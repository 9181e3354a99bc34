/*
 * Distribution endpoints for the signed-in user, each scoped by currentUser.Id. A user can apply
 * once to become a distributor and view that record. An approved, enabled distributor gets an
 * invite code, generated on first request and kept after that. Another user binds to an inviter
 * through that code, and the inviter can list those invitees. The shop service reports the
 * caller's commission totals, commissioned orders and invitees with their commission, all through
 * the MyCommissions query.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Distribution;
using QuaviNia.XTime.Shop.Distribution.Dto;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Shop.Dto.ShopDistribution;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.Distribution
{
    public class DistributionAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IDistributionAppService
    {
        public async Task<CreateUpdateDistributionGroupsUserResponseDto> CreateAsync(DistributionGroupUserCreateRequestDto input)
        {
            // Any existing record blocks a new application, whatever its review state.
            if (await db.DistributionUsers.AnyAsync(x => x.UserId == currentUser.Id)) throw new UserFriendlyException("已申请过分销员");
            // The record starts from the caller's id and name, with the input mapped over it.
            var user = input.Adapt(new DistributionUser { Id = Guid.NewGuid(), UserId = currentUser.Id.Value, UserName = currentUser.UserName });
            db.DistributionUsers.Add(user);
            await db.SaveChangesAsync();
            return user.Adapt<CreateUpdateDistributionGroupsUserResponseDto>();
        }

        public async Task<DistributionGroupsUserDto> SelectAsync() =>
            (await db.DistributionUsers.Include(x => x.Group).FirstOrDefaultAsync(x => x.UserId == currentUser.Id)
                ?? throw new UserFriendlyException("还不是分销员")).Adapt<DistributionGroupsUserDto>();
    }

    public class DistributionUserCodesAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IDistributionUserCodesAppService
    {
        public async Task<DistributionUserCodesDto> SelectAsync()
        {
            // Only an approved and enabled distributor gets a code; others get the
            // not-a-distributor error.
            var user = await db.DistributionUsers.FirstOrDefaultAsync(x => x.UserId == currentUser.Id && x.ReviewStatus == ReviewStatus.Approved
                && x.Status == EnableStatus.Enabled) ?? throw new UserFriendlyException("还不是分销员");
            if (user.InviteCode == null)
            {
                // Takes the first 8 hex characters of a new Guid's bytes and retries while another
                // distributor holds the same code. Saving happens only when a code was just made.
                do user.InviteCode = Convert.ToHexString(Guid.NewGuid().ToByteArray())[..8];
                while (await db.DistributionUsers.AnyAsync(x => x.InviteCode == user.InviteCode));
                await db.SaveChangesAsync();
            }
            return new DistributionUserCodesDto { Code = user.InviteCode };
        }
    }

    public class DistributionUserRelationshipAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IDistributionUserRelationshipAppService
    {
        public async Task<PagedResultDto<DistributionUserRelationshipPageResponseDto>> GetPageAsync(DistributionUserRelationshipPageRequestDto input) =>
            await db.DistributionRelationships.Where(x => x.InviterUserId == currentUser.Id).OrderByDescending(x => x.CreationTime)
                .ToPagedResultAsync<DistributionRelationship, DistributionUserRelationshipPageResponseDto>(input);

        public async Task<DistributionUserRelationshipCreateResponseDto> CreateUserRelationshipAsync(CreateUserRelationshipRequestDto input)
        {
            // The code must belong to an approved, enabled distributor.
            var inviter = await db.DistributionUsers.FirstOrDefaultAsync(x => x.InviteCode == input.InviteCode && x.ReviewStatus == ReviewStatus.Approved
                && x.Status == EnableStatus.Enabled) ?? throw new UserFriendlyException("邀请码无效");
            // Stops a user from becoming their own inviter.
            if (inviter.UserId == currentUser.Id) throw new UserFriendlyException("不能绑定自己");
            // A user binds to one inviter only, and any existing relationship blocks a second.
            if (await db.DistributionRelationships.AnyAsync(x => x.UserId == currentUser.Id)) throw new UserFriendlyException("已绑定过上级");
            // The relationship stores the inviter's UserId, not the distributor record's Id;
            // commissions and statistics match on that.
            var relation = new DistributionRelationship
            {
                Id = Guid.NewGuid(), UserId = currentUser.Id.Value, UserName = currentUser.UserName, InviterUserId = inviter.UserId
            };
            db.DistributionRelationships.Add(relation);
            await db.SaveChangesAsync();
            return relation.Adapt<DistributionUserRelationshipCreateResponseDto>();
        }
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    public class ShopDistributionAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IShopDistributionAppService
    {
        /// <summary>
        /// Every query in this service starts from this filter, so a caller only sees commissions
        /// where they are the inviter.
        /// </summary>
        private IQueryable<DistributionCommission> MyCommissions => db.DistributionCommissions.Where(x => x.InviterUserId == currentUser.Id);

        public async Task<ShopDistributionUserCommissionResponseDto> GetUserCommissionAsync(ShopDistributionUserCommissionRequestDto input)
        {
            // Two sums run on the database, and Cancelled is left out of both. With 30 settled and
            // 12.5 pending, Total is 42.5.
            var settled = await MyCommissions.Where(x => x.Status == CommissionStatus.Settled).SumAsync(x => x.Amount);
            var pending = await MyCommissions.Where(x => x.Status == CommissionStatus.Pending).SumAsync(x => x.Amount);
            return new ShopDistributionUserCommissionResponseDto { Total = settled + pending, Settled = settled, Pending = pending };
        }

        /// <summary>
        /// The status filter is optional; without it every status, Cancelled included, is listed.
        /// </summary>
        public async Task<PagedResultDto<ShopDistributionOrderPageResponseDto>> GetShopDistributionOrderPageAsync(ShopDistributionOrderPageRequestDto input) =>
            await MyCommissions.WhereIf(input.Status.HasValue, x => x.Status == input.Status).OrderByDescending(x => x.CreationTime)
                .ToPagedResultAsync<DistributionCommission, ShopDistributionOrderPageResponseDto>(input);

        public async Task<PagedResultDto<ShopDistributionMemberPageResponseDto>> GetShopDistributionMemberPageAsync(ShopDistributionMemberPageRequestDto input)
        {
            // For each invitee, sums the caller's non-cancelled commissions from that buyer. The
            // projection runs in the query before paging.
            return await db.DistributionRelationships.Where(x => x.InviterUserId == currentUser.Id).OrderByDescending(x => x.CreationTime)
                .Select(x => new ShopDistributionMemberPageResponseDto
                {
                    Id = x.Id, UserId = x.UserId, UserName = x.UserName, InviterUserId = x.InviterUserId, CreationTime = x.CreationTime,
                    Commission = MyCommissions.Where(c => c.UserId == x.UserId && c.Status != CommissionStatus.Cancelled).Sum(c => c.Amount)
                }).ToPagedResultAsync<ShopDistributionMemberPageResponseDto, ShopDistributionMemberPageResponseDto>(input);
        }
    }
}
