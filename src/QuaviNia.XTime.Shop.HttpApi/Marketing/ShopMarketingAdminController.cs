/*
 * Admin endpoints under api/shop/admin/marketing for marketing records and their activity
 * configurations, each passing its arguments to IShopMarketingAdminAppService and returning the
 * result. There is no class-level Authorize, so each action carries its own: reads need
 * Shop.Admin.ShopMarketing, creates need its Create policy and edits need its Update policy. Most
 * actions call a service method whose name adds Function to the action name, so search for both
 * names when tracing a call. Configurations mirror the route shapes of marketing records, with
 * config as a prefix.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;

namespace QuaviNia.XTime.Shop.Marketing;

/// <summary>
/// 营销配置Admin管理接口
/// </summary>
[RemoteService(Name = "Shop")]
[Area("shop")]
[Route($"api/shop/admin/marketing")]
public class ShopMarketingAdminController : ShopController
{
    /// <summary>
    /// The only dependency; no action in this controller validates or transforms data before
    /// delegating to it.
    /// </summary>
    private readonly IShopMarketingAdminAppService _marketingAdminAppService;

    public ShopMarketingAdminController(IShopMarketingAdminAppService marketingAdminAppService)
    {
        this._marketingAdminAppService = marketingAdminAppService;
    }

    #region 营销管理

    /// <summary>
    /// 营销管理列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing")]
    [Route("page")]
    [HttpGet]
    public async Task<PagedResultDto<ShopMarketingPageResponseDto>> GetMarketingPageAsync(ShopMarketingPageRequestDto input)
    {
        // GET page is a literal segment, so it is chosen before the {id} template.
        return await _marketingAdminAppService.GetMarketingPageFunctionAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 营销详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing")]
    [Route("{id}")]
    [HttpGet]
    public async Task<ShopMarketingDetailDto> GetMarketingDetailAsync(Guid id)
    {
        // id binds from the route, while the status/, config/ and data/ prefixes send their
        // requests to other actions.
        return await _marketingAdminAppService.GetMarketingDetailFunctionAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 创建营销
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing.Create")]
    [HttpPost]
    public async Task<ShopMarketingCreateUpdateResponseDto> AddMarketingAsync(ShopMarketingCreateDto input)
    {
        return await _marketingAdminAppService.AddMarketingFunctionAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 编辑营销
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing.Update")]
    [Route("{id}")]
    [HttpPut]
    public async Task<ShopMarketingCreateUpdateResponseDto> UpdateMarketingAsync(Guid id, ShopMarketingUpdateDto input)
    {
        // PUT {id} and PUT status/{id} both edit a record and return the same response type. The
        // extra status segment keeps them apart, and the status change takes
        // ShopMarketingStatusUpdateDto instead.
        return await _marketingAdminAppService.UpdateMarketingFunctionAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 修改营销状态
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing.Update")]
    [Route("status/{id}")]
    [HttpPut]
    public async Task<ShopMarketingCreateUpdateResponseDto> UpdateMarketingStatusAsync(Guid id, ShopMarketingStatusUpdateDto input)
    {
        return await _marketingAdminAppService.UpdateMarketingStatusFunctionAsync(id, input).ConfigureAwait(false);
    }

    #endregion 营销管理

    #region 营销活动配置管理

    /// <summary>
    /// 创建营销活动配置
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing.Create")]
    [Route("config")]
    [HttpPost]
    public async Task<ShopMarketingConfigCreateUpdateResponseDto> AddMarketingConfigAsync(ShopMarketingConfigCreateDto input)
    {
        // Creating a configuration uses the same Create policy as creating a marketing record, so
        // a grant of one is a grant of the other.
        return await _marketingAdminAppService.AddMarketingConfigFunctionAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 编辑营销活动配置
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing.Update")]
    [Route("config/{id}")]
    [HttpPut]
    public async Task<ShopMarketingConfigCreateUpdateResponseDto> UpdateMarketingConfigAsync(Guid id, ShopMarketingConfigUpdateDto input)
    {
        return await _marketingAdminAppService.UpdateMarketingConfigFunctionAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 营销活动配置列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing")]
    [Route("config/page")]
    [HttpGet]
    public async Task<PagedResultDto<ShopMarketingConfigPageResponseDto>> GetMarketingConfigPageAsync(ShopMarketingConfigPageRequestDto input)
    {
        // config/page outranks config/{id} as a literal, so a paging request is never parsed as an
        // id.
        return await _marketingAdminAppService.GetMarketingConfigPageFunctionAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 营销活动配置详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing")]
    [Route("config/{id}")]
    [HttpGet]
    public async Task<ShopMarketingConfigDetailDto> GetMarketingConfigDetailAsync(Guid id)
    {
        return await _marketingAdminAppService.GetMarketingConfigDetailFunctionAsync(id).ConfigureAwait(false);
    }

    #endregion 营销活动配置管理

    /// <summary>
    /// 配置营销
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing")]
    [HttpGet("data/{id}")]
    public async Task<GetMarketingDataResponseDto> GetMarketingDataAsync(Guid id)
    {
        // Sits outside both regions, is read-only and is gated by the base
        // Shop.Admin.ShopMarketing policy. It calls GetMarketingDataAsync directly, without the
        // Function suffix.
        return await _marketingAdminAppService.GetMarketingDataAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 营销商品sku获取
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.Admin.ShopMarketing")]
    [HttpGet("goods-sku/page")]
    public async Task<PagedResultDto<MarketingGoodsSkuPageResponseDto>> MarketingGoodsAsync(MarketingGoodsPageRequestDto input)
    {
        // Pages SKUs for marketing, with the input read from the query values of this GET; like
        // the action above, it needs only the read policy.
        return await _marketingAdminAppService.MarketingGoodsAsync(input).ConfigureAwait(false);
    }
}
