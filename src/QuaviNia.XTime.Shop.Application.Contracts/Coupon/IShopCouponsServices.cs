/*
 * Two coupon contracts: an admin one for paged listing, create, update, delete, single read and
 * status change, and a user one for SKU lookup, claiming, owned coupons and coupons usable on an
 * order.
 */
using QuaviNia.XTime.Shop.Coupon.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Coupon
{
    public interface IShopCouponsAdminAppService : IApplicationService
    {
        Task<PagedResultDto<GetShopCouponsPageResponseDto>> GetShopCouponsPageAsync(GetShopCouponsPageRequestDto input);
        Task<CreateShopCouponsResponseDto> CreateShopCouponsAsync(CreateShopCouponsRequestDto input);
        /// <summary>
        /// The coupon id is a separate argument; UpdateShopCouponsRequestDto has no Id field.
        /// </summary>
        Task UpdateShopCouponsAsync(Guid id, UpdateShopCouponsRequestDto input);
        Task DeleteShopCouponsAsync(Guid id);
        Task<GetShopCouponsResponseDto> GetShopCouponsAsync(Guid id);
        /// <summary>
        /// Status changes go through their own call carrying only Status, so they need no full
        /// update payload.
        /// </summary>
        Task UpdateShopCouponsStatusAsync(Guid id, UpdateShopCouponsStatusRequestDto input);
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    public interface IShopCouponsAppService : IApplicationService
    {
        Task<List<GetShopCouponsByGoodsSkuResponseDto>> GetShopCouponsByGoodsSkuAsync(GetShopCouponsByGoodsSkuRequestDto input);
        Task ShopCouponsReceiveAsync(ShopCouponsReceiveRequestDto input);
        Task<PagedResultDto<GetUserShopCouponsResponseDto>> GetUserShopCouponsAsync(GetUserShopCouponsRequestDto input);
        Task<List<GetUserCanUseShopCouponsResponseDto>> GetUserCanUseShopCouponsAsync(GetUserCanUseShopCouponsRequestDto input);
    }
}
