/*
 * Serves a user's distribution center: commission figures, a page of distribution orders and a
 * page of users under that user's distribution. Each action passes its bound input to the injected
 * distribution application service and returns the result unchanged. The class has no Authorize
 * attribute, so each action names the Shop.ShopDistribution policy itself. An action added here
 * without that attribute would not get the policy from the class.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto.ShopDistribution;

namespace QuaviNia.XTime.Shop.Distribution
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("api/shop/app/distribution")]
    public class ShopDistributionController : ShopController
    {
        private readonly IShopDistributionAppService _shopDistributionAppService;

        public ShopDistributionController(IShopDistributionAppService shopDistributionAppService)
        {
            _shopDistributionAppService = shopDistributionAppService;
        }

        /// <summary>
        /// 用户分销中心-佣金数据
        /// </summary>
        [Authorize("Shop.ShopDistribution")]
        [HttpGet("index")]
        public virtual async Task<ShopDistributionUserCommissionResponseDto> GetUserCommissionAsync(ShopDistributionUserCommissionRequestDto input)
        {
            // This action is declared virtual, so a derived controller can override it. All three
            // routes sit under api/shop/app/distribution.
            return await _shopDistributionAppService.GetUserCommissionAsync(input);
        }

        /// <summary>
        /// 分销中心-用户分销订单
        /// </summary>
        [Authorize("Shop.ShopDistribution")]
        [HttpGet("order/page")]
        public virtual async Task<PagedResultDto<ShopDistributionOrderPageResponseDto>> GetShopDistributionOrderPageAsync(ShopDistributionOrderPageRequestDto input)
        {
            // Returns a paged result, so paging parameters come from the request input and are
            // handled by the service.
            return await _shopDistributionAppService.GetShopDistributionOrderPageAsync(input);
        }

        /// <summary>
        /// 分销中心-用户分销下用户列表
        /// </summary>
        [Authorize("Shop.ShopDistribution")]
        [HttpGet("member/page")]
        public virtual async Task<PagedResultDto<ShopDistributionMemberPageResponseDto>> GetShopDistributionMemberPageAsync(ShopDistributionMemberPageRequestDto input)
        {
            // Uses the same policy as the other two actions; there is no narrower policy for
            // member listing.
            return await _shopDistributionAppService.GetShopDistributionMemberPageAsync(input);
        }
    }
}
