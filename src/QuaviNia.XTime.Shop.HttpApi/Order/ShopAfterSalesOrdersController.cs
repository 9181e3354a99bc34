/*
 * Exposes the after-sales order endpoints under api/shop/app/after-sales and hands each request,
 * unchanged, to IShopAfterSalesOrdersAppService, returning whatever that service produces. Every
 * action needs the controller-level "Shop.ShopAfterSalesOrders" policy. Creating an order also
 * needs ".Create" and the merchant status change also needs ".Update", while the read endpoints
 * need nothing more. The controller keeps no state of its own beyond the injected service and adds
 * no checks, so any rule about amounts, statuses or allowed types is decided by the service.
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
using QuaviNia.XTime.Shop.Shop.Dto.ShopAfterSalesOrder;

namespace QuaviNia.XTime.Shop.Order;

[RemoteService(true, Name = "Shop"), Area("shop")]
[Authorize("Shop.ShopAfterSalesOrders")]
[Route("api/shop/app/after-sales")]
public class ShopAfterSalesOrdersController : ShopController
{
    /// <summary>
    /// Set once by the constructor and used by every action; each call is awaited with
    /// ConfigureAwait(false), so continuations do not resume on a captured context.
    /// </summary>
    private readonly IShopAfterSalesOrdersAppService _shopAfterSalesOrdersAppService;

    public ShopAfterSalesOrdersController(IShopAfterSalesOrdersAppService shopAfterSalesOrdersAppService)
    {
        _shopAfterSalesOrdersAppService = shopAfterSalesOrdersAppService;
    }

    /// <summary>
    /// 创建售后单
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPost]
    [Authorize("Shop.ShopAfterSalesOrders.Create")]
    public async Task<CreateShopAfterSalesOrderResponseDto> CreateShopAfterSalesOrderAsync(CreateShopAfterSalesOrderRequestDto input)
    {
        // POST on the route root; the input DTO and the service's response DTO pass through
        // without any mapping here.
        return await _shopAfterSalesOrdersAppService.CreateShopAfterSalesOrderAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 订单中的商品根据数量计算退款金额
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("refund-money")]
    public async Task<OrderGoodRefundMoneyResponseDto> OrderGoodRefundMoneyAsync(OrderGoodRefundMoneyRequestDto input)
    {
        // Literal segments such as refund-money, page, types, goods-status and reasons take
        // precedence over the {id} template in ASP.NET Core routing, so GET after-sales/page
        // reaches the paging action and never the detail lookup.
        return await _shopAfterSalesOrdersAppService.OrderGoodRefundMoneyAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 分页售后单列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("page")]
    public async Task<PagedResultDto<AfterSalesOrderPageResponseDto>> GetAfterSalesOrderPageAsync(AfterSalesOrderPageRequestDto input)
    {
        // The paging and filter values come entirely from the request DTO, and the PagedResultDto
        // returned by the service is sent back as is.
        return await _shopAfterSalesOrdersAppService.GetAfterSalesOrderPageAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    ///  售后单详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet("{id}")]
    public async Task<AfterSalesOrderResponseDto> GetAfterSalesOrdersAsync(Guid id)
    {
        // The route value is bound as a Guid and passed straight to the service to load a single
        // after-sales order.
        return await _shopAfterSalesOrdersAppService.GetAfterSalesOrdersAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 商家操作
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPut("{id}")]
    [Authorize("Shop.ShopAfterSalesOrders.Update")]
    public async Task<AfterSaleStatusChangeResponseDto> AfterSaleStatusChangeAsync(Guid id, AfterSaleStatusChangeRequestDto input)
    {
        // The id comes from the route and the change details come from the body DTO, and both are
        // handed to the service in one call.
        return await _shopAfterSalesOrdersAppService.AfterSaleStatusChangeAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    ///  售后类型
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("types")]
    [Authorize("Shop.ShopAfterSalesOrders")]
    public async Task<AfterSaleTypeResponseDto> GetAfterSaleTypeAsync(AfterSaleTypeRequestDto input)
    {
        // The policy here is the same one already required by the class, so this endpoint needs no
        // permission beyond the other reads.
        return await _shopAfterSalesOrdersAppService.GetAfterSaleTypeAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 售后允许的货物状态
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("goods-status")]
    [Authorize("Shop.ShopAfterSalesOrders")]
    public async Task<List<AfterSaleGoodsStatusResponseDto>> GetAfterSaleGoodsStatusAsync(AfterSaleGoodsStatusRequestDto input)
    {
        // Returns a list rather than a paged result, so callers receive every entry the service
        // yields for the given input.
        return await _shopAfterSalesOrdersAppService.GetAfterSaleGoodsStatusAsync(input).ConfigureAwait(false);
    }
    
    /// <summary>
    ///  原因列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("reasons")]
    [Authorize("Shop.ShopAfterSalesOrders")]
    public async Task<List<AfterSalesReasonResponseDto>> GetAfterSalesReasonAsync(AfterSalesReasonRequestDto input)
    {
        // This action likewise repeats the class policy and returns the service's list unchanged.
        return await _shopAfterSalesOrdersAppService.GetAfterSalesReasonAsync(input).ConfigureAwait(false);
    }
}
