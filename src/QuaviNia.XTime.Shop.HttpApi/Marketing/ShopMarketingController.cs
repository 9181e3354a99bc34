/*
 * Exposes one app endpoint under api/shop/app/marketing that pages extra-buy marketing entries
 * through IShopMarketingAppService. The controller has no class-level Authorize, so the action's
 * own Shop.ShopMarketing policy is the only thing guarding it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto.ShopMarketing;

namespace QuaviNia.XTime.Shop.Marketing;

/// <summary>
/// 营销配置接口
/// </summary>
[RemoteService(Name = "Shop")]
[Area("shop")]
[Route($"api/shop/app/marketing")]
public class ShopMarketingController : ShopController
{
    private readonly IShopMarketingAppService _marketingAppService;

    public ShopMarketingController(IShopMarketingAppService marketingAppService)
    {
        this._marketingAppService = marketingAppService;
    }

    /// <summary>
    /// 附加购买列表(优惠券和积分兑换除外)
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopMarketing")]
    [HttpPost("extra-buy/page")]
    public async Task<PagedResultDto<ShopMarketingExtraBuyPageResponseDto>> ObtainShopMarketingExtraBuyPageAsync(ShopMarketingExtraBuyPageRequestDto input)
    {
        // A page query sent with POST rather than GET. The exclusions named in the summary are
        // applied inside the service, not here.
        return await _marketingAppService.ObtainShopMarketingExtraBuyPageFunctionAsync(input).ConfigureAwait(false);
    }
}
