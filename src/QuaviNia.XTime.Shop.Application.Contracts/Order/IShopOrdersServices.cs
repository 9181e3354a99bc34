using QuaviNia.XTime.Shop.Order.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Shop;

public interface IShopOrdersAppService : IApplicationService
{
    Task<PagedResultDto<TotalOrdersPageResponseDto>> GetTotalOrdersPageFunctionAsync(TotalOrdersPageRequestDto input);
    Task<List<GetOrdersStatusCountResponseDto>> GetTotalOrdersStatusCountFunctionAsync(GetOrdersStatusCountRequestDto input);
    Task<UpdateShopOrderStatusResponseDto> UpdateTotalOrderStatusFunctionAsync(Guid totalOrderId, UpdateShopOrderStatusRequestDto input);
    Task<UpdateShopOrderStatusResponseDto> UpdateOrderStatusFunctionAsync(Guid orderId, UpdateShopOrderStatusRequestDto input);
    Task UpdateTotalOrderAddressFunctionAsync(Guid totalOrderId, UpdateOrderAddressAppRequestDto input);
    Task<GetTotalOrderInfoResponseDto> GetTotalOrderFunctionAsync(Guid totalOrderId, bool isCurrentUser);
    Task DeleteTotalOrdersFunctionAsync(Guid totalOrderId);
    Task<CreateShopOrderResponseDto> CreateOrderFunctionAsync(CreateShopOrderRequestDto input);
    Task<ShopOrderResponseDto> CreateTotalOrderPayFunctionAsync(CreateOrderListPayRequestDto input);
    Task<GetTotalOrderResponseDto> GetTotalOrderFunctionAsync(GetTotalOrderRequestDto input);
    Task<TotalOrderResponseDto> TotalOrderFunctionAsync(TotalOrderRequestDto input);
    Task<GetTotalOrderPaymentStatusResponseDto> GetTotalOrderPaymentStatusFunctionAsync(GetTotalOrderPaymentStatusRequestDto input);
    Task<OrderPayCallbackResponseDto> OrderPayCallbackFunctionAsync(string appId);
    Task<string> OrderSignGenerateFunctionAsync(ShopOrderSignGenerateRequestDto input);
}

public interface IShopOrdersAdminAppService : IApplicationService
{
    Task<PagedResultDto<OrdersPageResponseDto>> GetOrdersPageAsync(OrdersPageRequestDto input);
    Task<OrderCreateUpdateResponseDto> UpdateOrderStatusAsync(Guid id, UpdateOrderStatusRequestDto input);
    Task<OrderCreateUpdateResponseDto> UpdateOrderRemarkAsync(Guid id, UpdateOrderRemarkRequestDto input);
    Task<OrderCreateUpdateResponseDto> UpdateOrderPriceAsync(Guid id, UpdateOrderPriceRequestDto input);
    Task UpdateOrderAddressAsync(Guid id, UpdateOrderAddressRequestDto input);
    Task<OrdersDto> GetOrderAsync(Guid id);
    Task<string> CloseOrderAsync(Guid id);
}
