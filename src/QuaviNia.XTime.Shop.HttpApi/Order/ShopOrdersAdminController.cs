/*
 * Admin-side order management under api/shop/admin/orders, governed by the separate
 * "Shop.Admin.ShopOrders" policy family. Through IShopOrdersAdminAppService it lists orders, shows
 * one order, updates status, remark, price or address, and closes orders. Every PUT additionally
 * requires ".Update". Each kind of change has its own path segment, so a caller updates one aspect
 * of an order per request.
 */
using System;
using System.Threading.Tasks;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Order.Dto.Admin;
using QuaviNia.XTime.Shop.Shop;

namespace QuaviNia.XTime.Shop.Order;

[RemoteService(true, Name = "Shop"), Area("shop")]
[Authorize("Shop.Admin.ShopOrders")]
[Route("api/shop/admin/orders")]
public class ShopOrdersAdminController : ShopController
{
    /// <summary>
    /// Declared protected rather than private, so a derived controller can reach the same service.
    /// </summary>
    protected readonly IShopOrdersAdminAppService _shopOrdersAdminAppService;

    public ShopOrdersAdminController(IShopOrdersAdminAppService shopOrdersAdminAppService)
    {
        _shopOrdersAdminAppService = shopOrdersAdminAppService;
    }

    /// <summary>
    /// 订单列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Route("page")]
    [HttpGet]
    public async Task<PagedResultDto<OrdersPageResponseDto>> GetOrdersPageAsync(OrdersPageRequestDto input)
    {
        // Here [Route] and [HttpGet] are separate attributes, which combine into GET page and work
        // the same as HttpGet("page").
        return await _shopOrdersAdminAppService.GetOrdersPageAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 更新订单状态
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Route("status/{id}")]
    [HttpPut]
    [Authorize("Shop.Admin.ShopOrders.Update")]
    public async Task<OrderCreateUpdateResponseDto> UpdateOrderStatusAsync(Guid id, UpdateOrderStatusRequestDto input)
    {
        // The status change uses status/{id}, the remark change uses remark/{id}, and the price
        // change uses price/{id}, so these PUTs cannot be confused with the bare {id} PUT.
        return await _shopOrdersAdminAppService.UpdateOrderStatusAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 修改订单备注
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Route("remark/{id}")]
    [HttpPut]
    [Authorize("Shop.Admin.ShopOrders.Update")]
    public async Task<OrderCreateUpdateResponseDto> UpdateOrderRemarkAsync(Guid id, UpdateOrderRemarkRequestDto input)
    {
        // The remark update returns the same OrderCreateUpdateResponseDto type as the status and
        // price updates.
        return await _shopOrdersAdminAppService.UpdateOrderRemarkAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 修改价格
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Route("price/{id}")]
    [HttpPut]
    [Authorize("Shop.Admin.ShopOrders.Update")]
    public async Task<OrderCreateUpdateResponseDto> UpdateOrderPriceAsync(Guid id, UpdateOrderPriceRequestDto input)
    {
        // The price change is forwarded together with the route id; any price rules are applied by
        // the service, not here.
        return await _shopOrdersAdminAppService.UpdateOrderPriceAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 修改地址
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Route("address/{id}")]
    [HttpPut]
    [Authorize("Shop.Admin.ShopOrders.Update")]
    public async Task UpdateOrderAddressAsync(Guid id, UpdateOrderAddressRequestDto input)
    {
        // Returns no body; the caller learns of success only from the response status.
        await _shopOrdersAdminAppService.UpdateOrderAddressAsync(id, input).ConfigureAwait(false);
    }


    /// <summary>
    /// 获取订单详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Route("{id}")]
    [HttpGet]
    public async Task<OrdersDto> GetOrderAsync(Guid id)
    {
        // The GET and PUT on {id} share the same template and are told apart only by HTTP method.
        return await _shopOrdersAdminAppService.GetOrderAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 关闭订单
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Route("{id}")]
    [HttpPut]
    [Authorize("Shop.Admin.ShopOrders.Update")]
    public async Task<string> CloseOrderAsync(Guid id)
    {
        // A PUT with no body closes the order identified by the route id and returns the service's
        // string result directly.
        return await _shopOrdersAdminAppService.CloseOrderAsync(id).ConfigureAwait(false);
    }
}
