/*
 * Exposes admin HTTP endpoints under api/shop/admin/coupons to page, create, read, update, change
 * the status of and delete coupon library entries. Each action passes its bound input and route id
 * to the injected admin coupon application service and returns the result unchanged. Access is
 * layered: the class-level policy covers every action, and the create, update, status and delete
 * actions add a narrower policy that must also pass.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Coupon.Dto.Admin;

namespace QuaviNia.XTime.Shop.Coupon
{
    /// <summary>
    /// Groups these endpoints under the Shop remote service name, which ABP uses when describing
    /// the API and building client proxies.
    /// </summary>
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Authorize("Shop.Admin.ShopCoupons")]
    [Route("api/shop/admin/coupons")]
    public class ShopCouponsAdminController : ShopController
    {
        /// <summary>
        /// This is the controller's only state; every action awaits this service and adds no logic
        /// of its own.
        /// </summary>
        private readonly IShopCouponsAdminAppService _shopCouponsAdminAppService;

        public ShopCouponsAdminController(IShopCouponsAdminAppService shopCouponsAdminAppService)
        {
            _shopCouponsAdminAppService = shopCouponsAdminAppService;
        }

        /// <summary>
        /// 获取系统优惠券库分页
        /// </summary>
        [HttpGet("page")]
        public async Task<PagedResultDto<GetShopCouponsPageResponseDto>> GetShopCouponsPageAsync(GetShopCouponsPageRequestDto input)
        {
            // ASP.NET Core routing ranks the literal page segment above the {id} parameter, so a
            // GET to page reaches this action and is not read as a coupon id.
            return await _shopCouponsAdminAppService.GetShopCouponsPageAsync(input);
        }

        /// <summary>
        /// 优惠券库创建
        /// </summary>
        [HttpPost]
        [Authorize("Shop.Admin.ShopCoupons.Create")]
        public async Task<CreateShopCouponsResponseDto> CreateShopCouponsAsync(CreateShopCouponsRequestDto input)
        {
            return await _shopCouponsAdminAppService.CreateShopCouponsAsync(input);
        }

        /// <summary>
        /// 优惠券库修改
        /// </summary>
        [HttpPut("{id}")]
        [Authorize("Shop.Admin.ShopCoupons.Update")]
        public async Task UpdateShopCouponsAsync(System.Guid id, UpdateShopCouponsRequestDto input)
        {
            await _shopCouponsAdminAppService.UpdateShopCouponsAsync(id, input);
        }

        /// <summary>
        /// 优惠券库删除
        /// </summary>
        [HttpDelete("{id}")]
        [Authorize("Shop.Admin.ShopCoupons.Delete")]
        public async Task DeleteShopCouponsAsync(System.Guid id)
        {
            // A caller needs both the class-level policy and the Delete policy here; a grant for
            // Create or Update alone is not enough.
            await _shopCouponsAdminAppService.DeleteShopCouponsAsync(id);
        }

        /// <summary>
        /// 优惠券库详情
        /// </summary>
        [HttpGet("{id}")]
        public async Task<GetShopCouponsResponseDto> GetShopCouponsAsync(System.Guid id)
        {
            // Only the class-level policy guards this read, the same as the paged list.
            return await _shopCouponsAdminAppService.GetShopCouponsAsync(id);
        }

        /// <summary>
        /// 修改优惠券状态
        /// </summary>
        [HttpPut("status/{id}")]
        [Authorize("Shop.Admin.ShopCoupons.Update")]
        public async Task UpdateShopCouponsStatusAsync(System.Guid id, UpdateShopCouponsStatusRequestDto input)
        {
            // Uses the same Update policy as the full edit at {id}, so one grant allows both full
            // edits and status-only changes.
            await _shopCouponsAdminAppService.UpdateShopCouponsStatusAsync(id, input);
        }
    }
}
