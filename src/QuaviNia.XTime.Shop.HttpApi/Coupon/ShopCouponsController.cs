/*
 * Exposes customer coupon endpoints under api/shop/app: coupons claimable for a goods SKU,
 * claiming a platform coupon, paging a user's coupons, and finding which of the user's coupons
 * apply to an order's goods. Each action passes its input to the injected coupon application
 * service and returns the result unchanged. The class-level policy guards all four actions.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto;

namespace QuaviNia.XTime.Shop.Coupon
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Authorize("Shop.ShopCoupons")]
    [Route("api/shop/app")]
    public class ShopCouponsController : ShopController
    {
        private readonly IShopCouponsAppService _shopCouponsAppService;

        public ShopCouponsController(IShopCouponsAppService shopCouponsAppService)
        {
            _shopCouponsAppService = shopCouponsAppService;
        }

        /// <summary>
        /// 获取商品规格优惠券可领取
        /// </summary>
        [Route("sku-coupons")]
        [HttpGet]
        public async Task<List<GetShopCouponsByGoodsSkuResponseDto>> GetShopCouponsByGoodsSkuAsync(GetShopCouponsByGoodsSkuRequestDto input)
        {
            // The SKU lookup needs only the class-level policy, and its route sits outside the
            // user-coupons path.
            return await _shopCouponsAppService.GetShopCouponsByGoodsSkuAsync(input);
        }

        /// <summary>
        /// 领取平台优惠券
        /// </summary>
        [Authorize("Shop.ShopCoupons.Create")]
        [Route("user-coupons")]
        [HttpPost]
        public async Task ShopCouponsReceiveAsync(ShopCouponsReceiveRequestDto input)
        {
            // POST and GET on user-coupons share one path and differ only by verb; claiming also
            // needs the Create policy on top of the class-level one.
            await _shopCouponsAppService.ShopCouponsReceiveAsync(input);
        }

        /// <summary>
        /// 获取用户优惠券
        /// </summary>
        [Route("user-coupons")]
        [HttpGet]
        public async Task<PagedResultDto<GetUserShopCouponsResponseDto>> GetUserShopCouponsAsync(GetUserShopCouponsRequestDto input)
        {
            return await _shopCouponsAppService.GetUserShopCouponsAsync(input);
        }

        /// <summary>
        /// 获取订单商品可使用优惠券
        /// </summary>
        [Route("user-coupons/use")]
        [HttpPost]
        public async Task<List<GetUserCanUseShopCouponsResponseDto>> GetUserCanUseShopCouponsAsync(GetUserCanUseShopCouponsRequestDto input)
        {
            // This endpoint uses POST even though it only returns a list, so clients must call
            // this path with POST, not GET.
            return await _shopCouponsAppService.GetUserCanUseShopCouponsAsync(input);
        }
    }
}
