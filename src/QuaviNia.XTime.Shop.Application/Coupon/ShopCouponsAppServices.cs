/*
 * Coupon endpoints for admins and shoppers, all working on ShopDbContext. The admin service pages,
 * creates, edits, deletes, reads and switches coupons on and off. Its create and update both pass
 * input through Check, so the update DTO must be usable as the create DTO. The shop service keeps
 * its availability rules in one Claimable query, which both the per-SKU listing and the claim use.
 * It also pages the caller's claimed coupons by state and prices usable coupons through
 * ShopCouponManager. Every write ends in a single SaveChangesAsync.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Coupon;
using QuaviNia.XTime.Shop.Coupon.Dto.Admin;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Shop.Dto;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.Coupon
{
    public class ShopCouponsAdminAppService(ShopDbContext db) : ApplicationService, IShopCouponsAdminAppService
    {
        /// <summary>
        /// Name and status filters apply only when given; rows come newest first, and
        /// ToPagedResultAsync pages and maps them from the same input.
        /// </summary>
        public async Task<PagedResultDto<GetShopCouponsPageResponseDto>> GetShopCouponsPageAsync(GetShopCouponsPageRequestDto input) =>
            await db.Coupons.WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name))
                .WhereIf(input.Status.HasValue, x => x.Status == input.Status).OrderByDescending(x => x.CreationTime)
                .ToPagedResultAsync<ShopCoupon, GetShopCouponsPageResponseDto>(input);

        public async Task<CreateShopCouponsResponseDto> CreateShopCouponsAsync(CreateShopCouponsRequestDto input)
        {
            // The Id is set before mapping. Adapt with a destination fills that same object, so
            // the instance added, saved and returned is one coupon.
            var coupon = new ShopCoupon { Id = Guid.NewGuid() };
            db.Coupons.Add(Check(input).Adapt(coupon));
            await db.SaveChangesAsync();
            return coupon.Adapt<CreateShopCouponsResponseDto>();
        }

        public async Task UpdateShopCouponsAsync(Guid id, UpdateShopCouponsRequestDto input)
        {
            var coupon = await FindAsync(id);
            // Runs before Check, against the stored ReceivedCount. With 10 already received, a
            // total of 8 is refused and 10 is accepted.
            if (input.TotalCount < coupon.ReceivedCount) throw new UserFriendlyException("总数量不能少于已领取数量");
            // Mapping onto the tracked coupon is enough for SaveChangesAsync to write the changes.
            Check(input).Adapt(coupon);
            await db.SaveChangesAsync();
        }

        public async Task DeleteShopCouponsAsync(Guid id)
        {
            db.Coupons.Remove(await FindAsync(id));
            await db.SaveChangesAsync();
        }

        public async Task<GetShopCouponsResponseDto> GetShopCouponsAsync(Guid id) => (await FindAsync(id)).Adapt<GetShopCouponsResponseDto>();

        /// <summary>
        /// Only the status changes here, so Check's rules are not applied again.
        /// </summary>
        public async Task UpdateShopCouponsStatusAsync(Guid id, UpdateShopCouponsStatusRequestDto input)
        {
            (await FindAsync(id)).Status = input.Status;
            await db.SaveChangesAsync();
        }

        /// <summary>
        /// Every admin lookup goes through this, so an unknown id gives the user-facing error
        /// rather than null.
        /// </summary>
        private async Task<ShopCoupon> FindAsync(Guid id) => await db.Coupons.FindAsync(id) ?? throw new UserFriendlyException("优惠券不存在");

        private static CreateShopCouponsRequestDto Check(CreateShopCouponsRequestDto input)
        {
            // Needs a non-blank name, a positive total and per-user limit, and a start strictly
            // before the end; equal times are refused.
            if (string.IsNullOrWhiteSpace(input.Name) || input.TotalCount <= 0 || input.LimitPerUser <= 0 || input.StartTime >= input.EndTime)
                throw new UserFriendlyException("请填写名称、数量、每人限领和有效期");
            // An AmountOff coupon needs Amount > 0. Every other type needs DiscountRate strictly
            // between 0 and 1, so 0.8 passes and 1 or 0 fail.
            if (input.Type == CouponType.AmountOff ? input.Amount <= 0 : input.DiscountRate is <= 0 or >= 1)
                throw new UserFriendlyException("优惠金额或折扣无效");
            return input;
        }
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    public class ShopCouponsAppService(ShopDbContext db, ICurrentUser currentUser, ShopCouponManager couponManager)
        : ApplicationService, IShopCouponsAppService
    {
        /// <summary>Enabled coupons in their window with some left and the caller under the limit.</summary>
        private IQueryable<ShopCoupon> Claimable => db.Coupons.Where(x => x.Status == EnableStatus.Enabled && x.StartTime <= DateTime.Now
            && x.EndTime >= DateTime.Now && x.ReceivedCount < x.TotalCount
            && db.UserCoupons.Count(u => u.CouponId == x.Id && u.UserId == currentUser.Id) < x.LimitPerUser);

        /// <summary>
        /// A coupon with no SkuIds applies to every SKU; otherwise it must list the requested
        /// SkuId.
        /// </summary>
        public async Task<List<GetShopCouponsByGoodsSkuResponseDto>> GetShopCouponsByGoodsSkuAsync(GetShopCouponsByGoodsSkuRequestDto input) =>
            (await Claimable.Where(x => x.SkuIds.Count == 0 || x.SkuIds.Contains(input.SkuId)).ToListAsync()).Adapt<List<GetShopCouponsByGoodsSkuResponseDto>>();

        public async Task ShopCouponsReceiveAsync(ShopCouponsReceiveRequestDto input)
        {
            // Claims go through Claimable too, so the window, remaining stock and per-user limit
            // are checked here as well. With LimitPerUser 2 and two records held, nothing matches
            // and the error is thrown.
            var coupon = await Claimable.FirstOrDefaultAsync(x => x.Id == input.CouponId) ?? throw new UserFriendlyException("优惠券不可领取");
            // The count increase and the new user-coupon row are saved together in the one
            // SaveChangesAsync below. Id.Value throws when the caller has no user id.
            coupon.ReceivedCount++;
            db.UserCoupons.Add(new ShopUserCoupon { Id = Guid.NewGuid(), UserId = currentUser.Id.Value, CouponId = coupon.Id });
            await db.SaveChangesAsync();
        }

        /// <summary>
        /// Used means UsedTime is set. Expired means unused with the coupon's EndTime passed. Any
        /// other state falls to the default: unused and still in date. Coupon is included for that
        /// filter and for mapping.
        /// </summary>
        public async Task<PagedResultDto<GetUserShopCouponsResponseDto>> GetUserShopCouponsAsync(GetUserShopCouponsRequestDto input) =>
            await db.UserCoupons.Include(x => x.Coupon).Where(x => x.UserId == currentUser.Id)
                .Where(input.State switch
                {
                    UserCouponState.Used => x => x.UsedTime != null,
                    UserCouponState.Expired => x => x.UsedTime == null && x.Coupon.EndTime < DateTime.Now,
                    _ => x => x.UsedTime == null && x.Coupon.EndTime >= DateTime.Now
                })
                .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<ShopUserCoupon, GetUserShopCouponsResponseDto>(input);

        public async Task<List<GetUserCanUseShopCouponsResponseDto>> GetUserCanUseShopCouponsAsync(GetUserCanUseShopCouponsRequestDto input)
        {
            // Line totals come from stored SKU prices, not from the request, and unknown SKUs are
            // dropped. A SKU at 12.5 with quantity 2 gives (sku, 25).
            var ids = input.Lines.Select(x => x.SkuId).ToList();
            var prices = await db.GoodsSkus.Where(x => ids.Contains(x.Id)).ToDictionaryAsync(x => x.Id, x => x.Price);
            var lines = input.Lines.Where(x => prices.ContainsKey(x.SkuId)).Select(x => (x.SkuId, prices[x.SkuId] * x.Quantity)).ToList();
            // Each usable coupon gets its Discount from ShopCouponManager.Discount over these
            // lines, and only coupons with a positive discount are returned.
            return (await couponManager.UsableCoupons(currentUser.Id.Value).ToListAsync())
                .Select(x => { var dto = x.Adapt<GetUserCanUseShopCouponsResponseDto>(); dto.Discount = ShopCouponManager.Discount(x.Coupon, lines); return dto; })
                .Where(x => x.Discount > 0).ToList();
        }
    }
}
