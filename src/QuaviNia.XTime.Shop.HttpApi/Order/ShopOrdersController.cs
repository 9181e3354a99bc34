/*
 * App-side order endpoints for total orders and their sub-orders under api/shop/app/orders. They
 * cover paging, status counts, status and address changes, detail, deletion, creation, payment
 * setup, payment status, payment callbacks and order signing. Each action forwards to an
 * IShopOrdersAppService method, which usually carries a "Function" suffix, and returns its result
 * without changes. The class requires "Shop.ShopOrders". Writes add ".Create", ".Update" or
 * ".Delete", while the payment callback is open to anonymous callers. Most paths sit under
 * total-order/, but the sub-order status change uses order/status/{orderId}.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;

namespace QuaviNia.XTime.Shop.Order;

/// <summary>
/// 小B订单相关
/// </summary>
[RemoteService(true, Name = "Shop"), Area("shop")]
[Authorize("Shop.ShopOrders")]
[Route("api/shop/app/orders")]
public class ShopOrdersController : ShopController
{
    /// <summary>
    /// Injected once and used by every action; the controller holds no other state.
    /// </summary>
    private readonly IShopOrdersAppService _shopOrdersAppService;

    public ShopOrdersController(IShopOrdersAppService shopOrdersAppService)
    {
        _shopOrdersAppService = shopOrdersAppService;
    }


    /// <summary>
    /// 分页总订单
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("total-order/page")]
    public async Task<PagedResultDto<TotalOrdersPageResponseDto>> GetTotalOrdersPageFunctionAsync(TotalOrdersPageRequestDto input)
    {
        // Paging values and filters come from the request DTO, and the service's paged result
        // passes through unchanged.
        return await _shopOrdersAppService.GetTotalOrdersPageFunctionAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 均活比和总状态统计
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("total-order/status-count")]
    public async Task<List<GetOrdersStatusCountResponseDto>> GetTotalOrdersStatusCountFunctionAsync(GetOrdersStatusCountRequestDto input)
    {
        // Returns a list of per-status counts, computed by the service from the given input.
        return await _shopOrdersAppService.GetTotalOrdersStatusCountFunctionAsync(input).ConfigureAwait(false);
    }


    /// <summary>
    /// 更改总订单状态
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopOrders.Update")]
    [HttpPut("total-order/status/{totalOrderId}")]
    public async Task<UpdateShopOrderStatusResponseDto> UpdateTotalOrderStatusFunctionAsync(Guid totalOrderId, UpdateShopOrderStatusRequestDto input)
    {
        // totalOrderId is taken from the route while the new status comes from the body; both go
        // to the service together.
        return await _shopOrdersAppService.UpdateTotalOrderStatusFunctionAsync(totalOrderId, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 更改小订单状态
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopOrders.Update")]
    [HttpPut("order/status/{orderId}")]
    public async Task<UpdateShopOrderStatusResponseDto> UpdateOrderStatusFunctionAsync(Guid orderId, UpdateShopOrderStatusRequestDto input)
    {
        // This action takes the same UpdateShopOrderStatusRequestDto as the total-order version,
        // but it addresses a single sub-order through orderId.
        return await _shopOrdersAppService.UpdateOrderStatusFunctionAsync(orderId, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 订单修改地址
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopOrders.Update")]
    [HttpPut("total-order/address/{totalOrderId}")]
    public async Task UpdateTotalOrderAddressFunctionAsync(Guid totalOrderId, UpdateOrderAddressAppRequestDto input)
    {
        // Returns no body; the route id selects the total order whose address is replaced by the
        // input.
        await _shopOrdersAppService.UpdateTotalOrderAddressFunctionAsync(totalOrderId, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 总订单详情
    /// </summary>
    /// <param name="totalOrderId"></param>
    /// <returns></returns>
    [HttpGet("total-order/{totalOrderId}")]
    public async Task<GetTotalOrderInfoResponseDto> GetTotalOrderFunctionAsync(Guid totalOrderId)
    {
        // This route overload passes a fixed true as the service's second argument, while the GET
        // total-order overload below passes only its DTO; the two share one action name and differ
        // by route template.
        return await _shopOrdersAppService.GetTotalOrderFunctionAsync(totalOrderId, true).ConfigureAwait(false);
    }

    /// <summary>
    /// 删除总订单
    /// </summary>
    /// <param name="totalOrderId"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopOrders.Delete")]
    [HttpDelete("total-order/{totalOrderId}")]
    public async Task DeleteTotalOrdersFunctionAsync(Guid totalOrderId)
    {
        // Requires the ".Delete" policy; it returns nothing, so the response status alone signals
        // the outcome.
        await _shopOrdersAppService.DeleteTotalOrdersFunctionAsync(totalOrderId).ConfigureAwait(false);
    }

    /// <summary>
    /// 创建总订单
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopOrders.Create")]
    [HttpPost("total-order")]
    public async Task<CreateShopOrderResponseDto> CreateOrderAsync(CreateShopOrderRequestDto input)
    {
        // The action name differs from the service method it calls, CreateOrderFunctionAsync;
        // route and policy follow the action.
        return await _shopOrdersAppService.CreateOrderFunctionAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 创建待付款列表，并返回付款信息
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopOrders.Create")]
    [HttpPost("total-order/order-pay-info")]
    public async Task<ShopOrderResponseDto> CreateTotalOrderPayFunctionAsync(CreateOrderListPayRequestDto input)
    {
        // Posts to total-order/order-pay-info and returns the service's ShopOrderResponseDto,
        // which carries the payment information.
        return await _shopOrdersAppService.CreateTotalOrderPayFunctionAsync(input).ConfigureAwait(false);
    }


    /// <summary>
    /// 获取总订单信息，从购物车获取订单信息的时候使用
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("total-order")]
    public async Task<GetTotalOrderResponseDto> GetTotalOrderFunctionAsync(GetTotalOrderRequestDto input)
    {
        // A GET on total-order without an id segment, bound from the request DTO, so it does not
        // match the total-order/{totalOrderId} route.
        return await _shopOrdersAppService.GetTotalOrderFunctionAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 微信支付订单
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopOrders.Create")]
    [HttpPost("total-order/wechat-order")]
    public async Task<TotalOrderResponseDto> TotalOrderAsync(TotalOrderRequestDto input)
    {
        // Mapped to total-order/wechat-order and forwarded to TotalOrderFunctionAsync.
        return await _shopOrdersAppService.TotalOrderFunctionAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取总订单支付状态
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("total-order/payment-status")]
    public async Task<GetTotalOrderPaymentStatusResponseDto> GetTotalOrderPaymentStatusAsync(GetTotalOrderPaymentStatusRequestDto input)
    {
        // A read-only lookup that needs only the class-level policy.
        return await _shopOrdersAppService.GetTotalOrderPaymentStatusFunctionAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 支付回调接口 appId= 宝付(baofu) 云闪付(ysf) 微信(wx)
    /// </summary>
    /// <param name="appId"></param>
    /// <returns></returns>
    [HttpPost("pay-callback/{appId}")]
    [AllowAnonymous]
    public async Task<OrderPayCallbackResponseDto> OrderPayCallbackAsync(string appId)
    {
        // AllowAnonymous overrides the class-level Authorize, so this endpoint accepts calls
        // without a user. Only the appId route value is bound here, and it is the sole thing
        // passed on.
        return await _shopOrdersAppService.OrderPayCallbackFunctionAsync(appId).ConfigureAwait(false);
    }

    /// <summary>
    /// 生成订单签名
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopOrders.Create")]
    [HttpPost("sign")]
    public async Task<string> OrderSignGenerateAsync(ShopOrderSignGenerateRequestDto input)
    {
        // Requires ".Create" and returns the service's string directly, with no wrapping DTO.
        return await _shopOrdersAppService.OrderSignGenerateFunctionAsync(input).ConfigureAwait(false);
    }
}
