using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using Volo.Abp;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Shop.Coupon;

/// <summary>The coupon rules that the coupon and order services share.</summary>
public class ShopCouponManager(ShopDbContext db) : ITransientDependency
{
    /// <summary>The user's unused coupons within their validity window.</summary>
    public IQueryable<ShopUserCoupon> UsableCoupons(Guid userId) => db.UserCoupons.Include(x => x.Coupon)
        .Where(x => x.UserId == userId && x.UsedTime == null && x.Coupon.StartTime <= DateTime.Now && x.Coupon.EndTime >= DateTime.Now);

    /// <summary>What the coupon takes off the lines (SKU, amount) it applies to; 0 below its threshold.</summary>
    public static decimal Discount(ShopCoupon coupon, IEnumerable<(Guid SkuId, decimal Amount)> lines)
    {
        var amount = lines.Where(x => coupon.SkuIds.Count == 0 || coupon.SkuIds.Contains(x.SkuId)).Sum(x => x.Amount);
        if (amount <= 0 || amount < coupon.Threshold) return 0;
        return coupon.Type == CouponType.AmountOff ? Math.Min(coupon.Amount, amount) : Math.Round(amount * (1 - coupon.DiscountRate), 2);
    }

    /// <summary>Takes the caller's coupon off the order lines it applies to, spread by their amounts; marks it used by the total order.</summary>
    public async Task UseAsync(Guid userId, Guid userCouponId, Guid totalOrderId, List<ShopOrderGoods> lines)
    {
        var userCoupon = await UsableCoupons(userId).FirstOrDefaultAsync(x => x.Id == userCouponId) ?? throw new UserFriendlyException("优惠券不可用");
        var discount = Discount(userCoupon.Coupon, lines.Select(x => (x.SkuId, x.Price * x.Quantity)));
        if (discount <= 0) throw new UserFriendlyException("订单不满足优惠券使用条件");
        var applied = lines.Where(x => userCoupon.Coupon.SkuIds.Count == 0 || userCoupon.Coupon.SkuIds.Contains(x.SkuId)).ToList();
        var amount = applied.Sum(x => x.Price * x.Quantity);
        var left = discount;
        foreach (var line in applied)
        {
            line.DiscountAmount = line == applied[^1] ? left : Math.Round(discount * line.Price * line.Quantity / amount, 2);
            left -= line.DiscountAmount;
        }
        userCoupon.UsedTime = DateTime.Now;
        userCoupon.TotalOrderId = totalOrderId;
    }

    /// <summary>Gives back the coupon a cancelled or closed total order used.</summary>
    public async Task ReleaseAsync(Guid totalOrderId) =>
        await db.UserCoupons.Where(x => x.TotalOrderId == totalOrderId).ForEachAsync(x => { x.UsedTime = null; x.TotalOrderId = null; });
}
