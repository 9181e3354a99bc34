/*
 * Exposes admin HTTP endpoints for distribution items, categories, item details and bill pages,
 * forwarding each request unchanged to IShopLinkedMallAdminAppService and returning its result as
 * the response. The class-level policy Shop.Admin.ShopLinkedMall guards the item listing,
 * category, item detail and bill queries. The five callback routes carry AllowAnonymous, so they
 * are reachable without that policy. The controller keeps no state beyond the injected service, so
 * calls can come in any order, and any validation, caching or error handling happens inside the
 * service.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Auditing;
using QuaviNia.XTime.Shop.LinkedMall.Dto.Admin;

namespace QuaviNia.XTime.Shop.LinkedMall;

/// <summary>
/// 领取-LinkedMall管理接口
/// </summary>
[RemoteService(Name = "Shop")]
[Area("shop")]
[Route($"api/shop/admin/linked-mall")]
[Authorize("Shop.Admin.ShopLinkedMall")]
public class ShopLinkedMallAdminController : ShopController
{
    /// <summary>
    /// Single collaborator: every action awaits exactly one method on it and adds no logic, so
    /// changing behaviour means changing the service implementation.
    /// </summary>
    private readonly IShopLinkedMallAdminAppService _shopLinkedMallAdminAppService;

    public ShopLinkedMallAdminController(IShopLinkedMallAdminAppService shopLinkedMallAdminAppService)
    {
        this._shopLinkedMallAdminAppService = shopLinkedMallAdminAppService;
    }

    /// <summary>
    /// 获取商品列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("page")]
    public async Task<PagedResultDto<dynamic>> GetListDistributionItemWithoutCacheAsync(GetListDistributionItemWithoutCacheRequestDto input)
    {
        // On this GET the input is filled from the query values, and because the page items are
        // dynamic, the controller checks nothing about their shape before returning them.
        return await _shopLinkedMallAdminAppService.GetListDistributionItemWithoutCacheAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取商品类目列表
    /// </summary>
    /// <returns></returns>
    [HttpGet("category")]
    public async Task<dynamic> GetMallCategoryListAsync()
    {
        return await _shopLinkedMallAdminAppService.GetMallCategoryListAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// 获取商品详情
    /// </summary>
    /// <param name="lmItemId"></param>
    /// <returns></returns>
    [HttpGet("detail/{lmItemId}")]
    public async Task<dynamic> GetMallGoodsDetailAsync(string lmItemId)
    {
        // lmItemId is taken from the last route segment, so detail/abc passes the string abc
        // straight through.
        return await _shopLinkedMallAdminAppService.GetMallGoodsDetailAsync(lmItemId).ConfigureAwait(false);
    }

    /// <summary>
    /// 同步订单状态
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost("callback/order-status")]
    public async Task<DistributionResponseDto> SyncDistributionStatusAsync(SyncDistributionStatusRequestDto input)
    {
        // AllowAnonymous overrides the class-level Authorize here, so callers need not meet
        // Shop.Admin.ShopLinkedMall. This action and the other callback actions reply with
        // DistributionResponseDto.
        return await _shopLinkedMallAdminAppService.SyncDistributionStatusAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 同步订单信息
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost("callback/order")]
    public async Task<DistributionResponseDto> SyncDistributionOrderInfoAsync(SyncDistributionOrderInfoRequestDto input)
    {
        return await _shopLinkedMallAdminAppService.SyncDistributionOrderInfoAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 同步订单物流信息
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost("callback/order-logistics")]
    public async Task<DistributionResponseDto> SyncDistributionLogisticsInfoAsync(SyncDistributionLogisticsInfoRequestDto input)
    {
        return await _shopLinkedMallAdminAppService.SyncDistributionLogisticsInfoAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 同步订单售后信息
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost("callback/after-sale")]
    public async Task<DistributionResponseDto> SyncDistributionRefundInfoAsync(SyncDistributionRefundInfoRequestDto input)
    {
        return await _shopLinkedMallAdminAppService.SyncDistributionRefundInfoAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 同步商品sku
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost("callback/goods-sku")]
    [DisableAuditing]
    public async Task<DistributionResponseDto> DistributionItemChangeNotifyAsync(DistributionItemChangeNotifyRequestDto input)
    {
        // DisableAuditing stops ABP from writing an audit log entry for this action, while the
        // other callbacks carry no such attribute.
        return await _shopLinkedMallAdminAppService.DistributionItemChangeNotifyAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 查询分账单分页列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("distribution-bill/page")]
    public async Task<PagedResultDto<string>> QueryDistributionBillDetailAsync(DistributionBillDetailRequestDto input)
    {
        // Despite the Query verb this is a GET, and each item on the returned page is a plain
        // string rather than a typed DTO.
        return await _shopLinkedMallAdminAppService.QueryDistributionBillDetailAsync(input).ConfigureAwait(false);
    }
}
