/*
 * Declares the shop order contracts: user-side total orders and payment, admin order management,
 * after-sales, goods reviews, logistics lookups and total-order invoices. Every interface extends
 * ABP's IApplicationService and takes DTOs from several ShopOrder-related namespaces. Some
 * operations exist at both the total-order and the single-order level. After-sales lookups take
 * the same order-line request types defined in the after-sales DTOs.
 */
using QuaviNia.XTime.Shop.Order.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto;
using QuaviNia.XTime.Shop.Shop.Dto.Logistic;
using QuaviNia.XTime.Shop.Shop.Dto.ShopAfterSalesOrder;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrderGoodsReviews;
using QuaviNia.XTime.Shop.Shop.Dto.ShopTotalOrderInvoice;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Shop;

/// <summary>
/// Mixes total-order and single-order operations with payment creation, status polling, the payment
/// callback and signing.
/// </summary>
public interface IShopOrdersAppService : IApplicationService
{
    Task<PagedResultDto<TotalOrdersPageResponseDto>> GetTotalOrdersPageFunctionAsync(TotalOrdersPageRequestDto input);
    Task<List<GetOrdersStatusCountResponseDto>> GetTotalOrdersStatusCountFunctionAsync(GetOrdersStatusCountRequestDto input);
    /// <summary>
    /// Total-order and single-order status updates share one request and response type; only the id
    /// parameter says which level is changed.
    /// </summary>
    Task<UpdateShopOrderStatusResponseDto> UpdateTotalOrderStatusFunctionAsync(Guid totalOrderId, UpdateShopOrderStatusRequestDto input);
    Task<UpdateShopOrderStatusResponseDto> UpdateOrderStatusFunctionAsync(Guid orderId, UpdateShopOrderStatusRequestDto input);
    Task UpdateTotalOrderAddressFunctionAsync(Guid totalOrderId, UpdateOrderAddressAppRequestDto input);
    /// <summary>
    /// GetTotalOrderFunctionAsync is overloaded. This one takes an id and an isCurrentUser flag;
    /// the other takes a GetTotalOrderRequestDto and returns a different type.
    /// </summary>
    Task<GetTotalOrderInfoResponseDto> GetTotalOrderFunctionAsync(Guid totalOrderId, bool isCurrentUser);
    Task DeleteTotalOrdersFunctionAsync(Guid totalOrderId);
    Task<CreateShopOrderResponseDto> CreateOrderFunctionAsync(CreateShopOrderRequestDto input);
    /// <summary>
    /// Takes a list-pay request and returns a ShopOrderResponseDto, separate from
    /// CreateOrderFunctionAsync, which creates the order.
    /// </summary>
    Task<ShopOrderResponseDto> CreateTotalOrderPayFunctionAsync(CreateOrderListPayRequestDto input);
    Task<GetTotalOrderResponseDto> GetTotalOrderFunctionAsync(GetTotalOrderRequestDto input);
    Task<TotalOrderResponseDto> TotalOrderFunctionAsync(TotalOrderRequestDto input);
    Task<GetTotalOrderPaymentStatusResponseDto> GetTotalOrderPaymentStatusFunctionAsync(GetTotalOrderPaymentStatusRequestDto input);
    /// <summary>
    /// The appId is a string here, while the equity card callback takes a Guid.
    /// </summary>
    Task<OrderPayCallbackResponseDto> OrderPayCallbackFunctionAsync(string appId);
    /// <summary>
    /// Returns the signature as a raw string rather than a response DTO.
    /// </summary>
    Task<string> OrderSignGenerateFunctionAsync(ShopOrderSignGenerateRequestDto input);
}

/// <summary>
/// Admin orders are addressed by id. Status, remark and price each have their own update request
/// and share OrderCreateUpdateResponseDto.
/// </summary>
public interface IShopOrdersAdminAppService : IApplicationService
{
    Task<PagedResultDto<OrdersPageResponseDto>> GetOrdersPageAsync(OrdersPageRequestDto input);
    Task<OrderCreateUpdateResponseDto> UpdateOrderStatusAsync(Guid id, UpdateOrderStatusRequestDto input);
    Task<OrderCreateUpdateResponseDto> UpdateOrderRemarkAsync(Guid id, UpdateOrderRemarkRequestDto input);
    Task<OrderCreateUpdateResponseDto> UpdateOrderPriceAsync(Guid id, UpdateOrderPriceRequestDto input);
    Task UpdateOrderAddressAsync(Guid id, UpdateOrderAddressRequestDto input);
    Task<OrdersDto> GetOrderAsync(Guid id);
    /// <summary>
    /// Returns a string rather than a response DTO.
    /// </summary>
    Task<string> CloseOrderAsync(Guid id);
}

public interface IShopAfterSalesOrdersAppService : IApplicationService
{
    Task<CreateShopAfterSalesOrderResponseDto> CreateShopAfterSalesOrderAsync(CreateShopAfterSalesOrderRequestDto input);
    /// <summary>
    /// Takes the same order line and quantity fields that CreateShopAfterSalesOrderRequestDto
    /// inherits, so a client can show the refund amount before creating the request.
    /// </summary>
    Task<OrderGoodRefundMoneyResponseDto> OrderGoodRefundMoneyAsync(OrderGoodRefundMoneyRequestDto input);
    Task<PagedResultDto<AfterSalesOrderPageResponseDto>> GetAfterSalesOrderPageAsync(AfterSalesOrderPageRequestDto input);
    Task<AfterSalesOrderResponseDto> GetAfterSalesOrdersAsync(Guid id);
    Task<AfterSaleStatusChangeResponseDto> AfterSaleStatusChangeAsync(Guid id, AfterSaleStatusChangeRequestDto input);
    /// <summary>
    /// The type, goods-status and reason lookups take small request DTOs. Goods status and reasons
    /// come back as lists.
    /// </summary>
    Task<AfterSaleTypeResponseDto> GetAfterSaleTypeAsync(AfterSaleTypeRequestDto input);
    Task<List<AfterSaleGoodsStatusResponseDto>> GetAfterSaleGoodsStatusAsync(AfterSaleGoodsStatusRequestDto input);
    Task<List<AfterSalesReasonResponseDto>> GetAfterSalesReasonAsync(AfterSalesReasonRequestDto input);
}

public interface IShopOrderGoodsReviewsAppService : IApplicationService
{
    Task<CreateShopOrderGoodsReviewsResponseDto> CreateShopOrderGoodsReviewsAsync(CreateShopOrderGoodsReviewsRequestDto input);
    Task<PagedResultDto<ShopOrderGoodsReviewsPageResponseDto>> ShopOrderGoodsReviewsPageAsync(ShopOrderGoodsReviewsPageRequestDto input);
    Task<ShopOrderGoodsReviewsResponseDto> GetShopOrderGoodsReviewsAsync(Guid id);
    Task<ChangeShopOrderGoodsReviewsResponseDto> ChangeShopOrderGoodsReviewsAsync(Guid id, ChangeShopOrderGoodsReviewsRequestDto input);
    /// <summary>
    /// A separate page for order goods that have not been reviewed, with its own request and row
    /// types.
    /// </summary>
    Task<PagedResultDto<ShopOrderGoodsNotReviewsPageResponseDto>> ShopOrderGoodsNotReviewsPageAsync(ShopOrderGoodsNotReviewsPageRequestDto input);
}

public interface IShopOrderLogisticAppService : IApplicationService
{
    /// <summary>
    /// The only method in these interfaces without the Async suffix; callers must use this exact
    /// name.
    /// </summary>
    Task<GetLogisticResponseDto> GetShopOrderLogistic(GetLogisticRequestDto input);
    /// <summary>
    /// Returns a list for a total order, while the after-sales lookup returns one logistics record.
    /// </summary>
    Task<List<GetShopOrderLogisticResponseDto>> GetTotalOrderLogisticAsync(Guid id);
    Task<GetShopOrderLogisticResponseDto> GetAfterSaleOrderLogisticAsync(GetAfterSaleOrderLogisticRequestDto input);
    Task<PagedResultDto<GetLogisticsPageResponseDto>> GetLogisticsPageAsync(GetLogisticsPageRequestDto input);
}

/// <summary>
/// The invoice amount has its own call apart from invoice creation. Status changes are separate
/// from general updates.
/// </summary>
public interface IShopTotalOrderInvoicesAppService : IApplicationService
{
    Task<ShopTotalOrderInvoiceResponseDto> ShopTotalOrderInvoiceAsync(ShopTotalOrderInvoiceRequestDto input);
    Task<ShopTotalOrderInvoiceAmountResponseDto> ShopTotalOrderInvoiceAmountAsync(ShopTotalOrderInvoiceAmountRequestDto input);
    Task<UpdateShopTotalOrderInvoiceResponseDto> UpdateShopTotalOrderInvoiceAsync(Guid id, UpdateShopTotalOrderInvoiceRequestDto input);
    Task<UpdateShopTotalOrderInvoiceStatusResponseDto> UpdateShopTotalOrderInvoiceStatusAsync(Guid id, UpdateShopTotalOrderInvoiceStatusRequestDto input);
    Task<PagedResultDto<ShopTotalOrderInvoicePageResponseDto>> ShopTotalOrderInvoicePageAsync(ShopTotalOrderInvoicePageRequestDto input);
    Task<ShopTotalOrderInvoiceInfoResponseDto> ShopTotalOrderInvoiceInfoAsync(Guid id);
}
