/*
 * Returns logistics information for orders, total orders and after-sales orders under
 * api/shop/app/order-logistic. It also pages logistics records. Every action needs the
 * "Shop.ShopOrderLogistic" policy and only reads, forwarding its input to
 * IShopOrderLogisticAppService.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto.Logistic;

namespace QuaviNia.XTime.Shop.Order;

[RemoteService(true, Name = "Shop"), Area("shop")]
[Authorize("Shop.ShopOrderLogistic")]
[Route("api/shop/app/order-logistic")]
public class ShopOrderLogisticController : ShopController
{
    /// <summary>
    /// The only dependency the actions use; it is assigned once in the constructor.
    /// </summary>
    private readonly IShopOrderLogisticAppService _shopOrderLogisticAppService;

    public ShopOrderLogisticController(IShopOrderLogisticAppService shopOrderLogisticAppService)
    {
        _shopOrderLogisticAppService = shopOrderLogisticAppService;
    }

    /// <summary>
    /// 获取订单\子订单物流信息
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet]
    public async Task<GetLogisticResponseDto> GetShopOrderLogistic(GetLogisticRequestDto input)
    {
        // GET on the route root; unlike the other actions, this action and the service method
        // carry no Async suffix, yet both are still awaited.
        return await _shopOrderLogisticAppService.GetShopOrderLogistic(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 总订单-物流
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet("total-order/{id}")]
    public async Task<List<GetShopOrderLogisticResponseDto>> GetTotalOrderLogisticAsync(Guid id)
    {
        // The Guid comes from the route, and the result is a list of logistics entries rather than
        // a single one.
        return await _shopOrderLogisticAppService.GetTotalOrderLogisticAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 售后订单-物流
    /// </summary>
    /// <returns></returns>
    [HttpGet("after-sale-order")]
    public async Task<GetShopOrderLogisticResponseDto> GetAfterSaleOrderLogisticAsync(GetAfterSaleOrderLogisticRequestDto input)
    {
        // The after-sales lookup takes its keys from a request DTO instead of a route id.
        return await _shopOrderLogisticAppService.GetAfterSaleOrderLogisticAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 物流信息分页
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("logistic/page")]
    public async Task<PagedResultDto<GetLogisticsPageResponseDto>> GetLogisticsPageAsync(GetLogisticsPageRequestDto input)
    {
        // The route is order-logistic/logistic/page, and the paged result is returned unchanged.
        return await _shopOrderLogisticAppService.GetLogisticsPageAsync(input).ConfigureAwait(false);
    }
}
