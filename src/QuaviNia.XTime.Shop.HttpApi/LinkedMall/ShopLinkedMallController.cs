/*
 * Serves the app-side distribution endpoints, each handing its argument unchanged to
 * IShopLinkedMallAppService and returning what it yields. The class-level policy
 * Shop.ShopLinkedMall covers placing orders, listing orders and confirming payment. The address
 * lookup and order rendering are marked AllowAnonymous and bypass it. Rendering and placing an
 * order take the same CreateDistributionOrderRequestDto, so any change to that type affects both
 * routes.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto.LinkedMall;

namespace QuaviNia.XTime.Shop.LinkedMall;

/// <summary>
/// 领取-LinkedMall接口
/// </summary>
[RemoteService(Name = "Shop")]
[Area("shop")]
[Route($"api/shop/app/linked-mall")]
[Authorize("Shop.ShopLinkedMall")]
public class ShopLinkedMallController : ShopController
{
    private readonly IShopLinkedMallAppService _shopLinkedMallAppService;

    public ShopLinkedMallController(IShopLinkedMallAppService shopLinkedMallAppService)
    {
        this._shopLinkedMallAppService = shopLinkedMallAppService;
    }

    /// <summary>
    /// 查询子级行政区划代码
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpGet("address")]
    public async Task<dynamic> QueryChildDivisionCodeByIdAsync(string code)
    {
        // code arrives as a query value; if the caller leaves it out, model binding leaves the
        // string null and the service receives null.
        return await _shopLinkedMallAppService.QueryChildDivisionCodeByIdAsync(code).ConfigureAwait(false);
    }

    /// <summary>
    /// 下单
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPost("order")]
    public async Task<string> ApplyCreateDistributionOrderAsync(CreateDistributionOrderRequestDto input)
    {
        return await _shopLinkedMallAppService.ApplyCreateDistributionOrderAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 查询订单列表
    /// </summary>
    /// <returns></returns>
    [HttpGet("order-list")]
    public async Task<dynamic> QueryOrderList4DistributionAsync(QueryOrderList4DistributionRequestDto input)
    {
        return await _shopLinkedMallAppService.QueryOrderList4DistributionAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 支付后，确认
    /// </summary>
    /// <param name="distributionTradeId"></param>
    /// <returns></returns>
    [HttpGet("confirm")]
    public async Task<string> ConfirmDisburse4DistributionAsync(string distributionTradeId)
    {
        // distributionTradeId is read from the query string of this GET and passed on as is, with
        // no check here.
        return await _shopLinkedMallAppService.ConfirmDisburse4DistributionAsync(distributionTradeId).ConfigureAwait(false);
    }

    /// <summary>
    /// 渲染订单
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost("distribution-order")]
    public async Task<string> RenderDistributionOrderAsync(CreateDistributionOrderRequestDto input)
    {
        // AllowAnonymous lets this run without Shop.ShopLinkedMall, whereas the order route, which
        // takes the same input type, requires it.
        return await _shopLinkedMallAppService.RenderDistributionOrderAsync(input).ConfigureAwait(false);
    }

}
