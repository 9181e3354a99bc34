/*
 * User-side coupon shapes for finding coupons on a SKU, claiming one by id, listing owned coupons
 * by state, and listing those usable on an order with their Discount.
 */
using QuaviNia.XTime.Shop.Coupon.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Shop.Dto;

public class GetShopCouponsByGoodsSkuRequestDto
{
    public Guid SkuId { get; set; }
}

public class GetShopCouponsByGoodsSkuResponseDto : GetShopCouponsResponseDto { }

public class ShopCouponsReceiveRequestDto
{
    public Guid CouponId { get; set; }
}

public class GetUserShopCouponsRequestDto : PagedAndSortedResultRequestDto
{
    public UserCouponState State { get; set; }
}

public class GetUserShopCouponsResponseDto
{
    public Guid Id { get; set; }
    public Guid? TotalOrderId { get; set; }
    public DateTime? UsedTime { get; set; }
    /// <summary>
    /// Nests the full admin coupon response inside each owned-coupon row.
    /// </summary>
    public GetShopCouponsResponseDto Coupon { get; set; }
}

/// <summary>
/// Takes the total-order request fields as its input rather than a coupon-specific filter.
/// </summary>
public class GetUserCanUseShopCouponsRequestDto : GetTotalOrderRequestDto { }

public class GetUserCanUseShopCouponsResponseDto : GetUserShopCouponsResponseDto
{
    public decimal Discount { get; set; }
}

public class OrderPayCallbackResponseDto
{
    public bool Success { get; set; }
    public string Message { get; set; }
}
