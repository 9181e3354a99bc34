/*
 * Describes the customer order flow from pricing to payment. A request of SKU lines with optional
 * coupon and group ids is priced into a total split into sub-orders, and the same request plus
 * receiver details creates the order. Sub-orders extend the address DTO and hold their goods
 * lines, and total order info holds its sub-orders, so an order reads as total order, sub-orders,
 * goods. Later bodies carry status changes, payment requests, payment status, paged lists, status
 * counts and a string map of parameters for sign generation.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;

public class OrderLineDto
{
    public Guid SkuId { get; set; }
    /// <summary>
    /// Quantity is a plain int; this type sets no lower bound.
    /// </summary>
    public int Quantity { get; set; }
}

public class OrderAddressDto
{
    public string ReceiverName { get; set; }
    public string ReceiverPhone { get; set; }
    public string Address { get; set; }
}

public class OrderGoodsDto
{
    public Guid Id { get; set; }
    public Guid GoodsId { get; set; }
    public Guid SkuId { get; set; }
    public string GoodsName { get; set; }
    public string SpecName { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public decimal DiscountAmount { get; set; }
}

/// <summary>
/// Inherits ReceiverName, ReceiverPhone and Address, so each sub-order carries its own delivery
/// details beside its goods lines.
/// </summary>
public class SubOrderDto : OrderAddressDto
{
    public Guid Id { get; set; }
    public Guid SupplierId { get; set; }
    public string OrderNo { get; set; }
    public OrderStatus Status { get; set; }
    public decimal Amount { get; set; }
    public string Remark { get; set; }
    public string LogisticsCompany { get; set; }
    public string LogisticsNo { get; set; }
    public List<OrderGoodsDto> Goods { get; set; }
}

public class GetTotalOrderRequestDto
{
    /// <summary>
    /// Lines starts as an empty list rather than null, so a body without lines binds to zero lines.
    /// </summary>
    public List<OrderLineDto> Lines { get; set; } = [];
    /// <summary>
    /// Both ids are nullable; leaving them out leaves the request without a coupon or group.
    /// </summary>
    public Guid? UserCouponId { get; set; }
    public Guid? GroupSolitaireId { get; set; }
}

public class GetTotalOrderResponseDto
{
    public decimal TotalAmount { get; set; }
    public List<SubOrderDto> Orders { get; set; }
}

/// <summary>
/// C# allows a single base class, so the receiver fields are declared here instead of inherited
/// from OrderAddressDto.
/// </summary>
public class CreateShopOrderRequestDto : GetTotalOrderRequestDto
{
    public string ReceiverName { get; set; }
    public string ReceiverPhone { get; set; }
    public string Address { get; set; }
}

public class GetTotalOrderInfoResponseDto : OrderAddressDto
{
    public Guid Id { get; set; }
    public string OrderNo { get; set; }
    public OrderStatus Status { get; set; }
    public decimal TotalAmount { get; set; }
    /// <summary>
    /// PayTime is nullable while CreationTime is not, so a total order can be read before it has a
    /// pay time.
    /// </summary>
    public DateTime? PayTime { get; set; }
    public DateTime CreationTime { get; set; }
    public List<SubOrderDto> Orders { get; set; }
}

public class CreateShopOrderResponseDto : GetTotalOrderInfoResponseDto { }
public class TotalOrdersPageResponseDto : GetTotalOrderInfoResponseDto { }

public class TotalOrdersPageRequestDto : PagedAndSortedResultRequestDto
{
    public OrderStatus? Status { get; set; }
}

/// <summary>
/// Carries no fields.
/// </summary>
public class GetOrdersStatusCountRequestDto { }

/// <summary>
/// One row pairs a status with its count.
/// </summary>
public class GetOrdersStatusCountResponseDto
{
    public OrderStatus Status { get; set; }
    public int Count { get; set; }
}

public class UpdateShopOrderStatusRequestDto
{
    public OrderStatus Status { get; set; }
}

public class UpdateShopOrderStatusResponseDto
{
    public Guid Id { get; set; }
    public OrderStatus Status { get; set; }
}

public class UpdateOrderAddressAppRequestDto : OrderAddressDto { }

public class TotalOrderRequestDto
{
    public Guid TotalOrderId { get; set; }
}

/// <summary>
/// Adds an app id to the total order id; the payment response type repeats the app id with trade
/// number, prepay id and amount.
/// </summary>
public class CreateOrderListPayRequestDto : TotalOrderRequestDto
{
    public string AppId { get; set; }
}

public class GetTotalOrderPaymentStatusRequestDto : TotalOrderRequestDto { }

public class ShopOrderResponseDto
{
    public Guid TotalOrderId { get; set; }
    public string AppId { get; set; }
    public string TradeNo { get; set; }
    public string PrepayId { get; set; }
    public decimal Amount { get; set; }
    public List<SubOrderDto> Orders { get; set; }
}

public class TotalOrderResponseDto : ShopOrderResponseDto { }

/// <summary>
/// IsPaid sits beside Status, so payment state and order status are reported as separate fields.
/// </summary>
public class GetTotalOrderPaymentStatusResponseDto
{
    public Guid TotalOrderId { get; set; }
    public OrderStatus Status { get; set; }
    public bool IsPaid { get; set; }
}

public class ShopOrderSignGenerateRequestDto
{
    /// <summary>
    /// Parameters starts as an empty dictionary, so a body without it binds to no parameters rather
    /// than null.
    /// </summary>
    public Dictionary<string, string> Parameters { get; set; } = [];
}
