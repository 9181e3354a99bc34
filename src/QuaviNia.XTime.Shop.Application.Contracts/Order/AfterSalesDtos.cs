/*
 * Defines the after-sales DTOs around one inheritance chain. AfterSaleTypeRequestDto names an
 * order line by OrderGoodsId. The refund-quote request adds Quantity, the create request adds
 * type, goods status, reason and description, and the full after-sales response adds server-side
 * fields. So the id and quantity used to quote a refund are the same fields later sent to create
 * the after-sales order.
 */
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopAfterSalesOrder;

public class AfterSaleTypeRequestDto
{
    public Guid OrderGoodsId { get; set; }
}

/// <summary>
/// Same shape as the type request: both lookups are keyed only by the order line.
/// </summary>
public class AfterSaleGoodsStatusRequestDto : AfterSaleTypeRequestDto { }

public class AfterSaleTypeResponseDto
{
    /// <summary>
    /// A list, so one order line can offer several after-sale types.
    /// </summary>
    public List<AfterSaleType> Types { get; set; }
}

public class AfterSaleGoodsStatusResponseDto
{
    public AfterSaleGoodsStatus Status { get; set; }
    public string Name { get; set; }
}

public class AfterSalesReasonRequestDto
{
    /// <summary>
    /// Reasons are looked up by after-sale type, so each type can have its own reason list.
    /// </summary>
    public AfterSaleType Type { get; set; }
}

public class AfterSalesReasonResponseDto
{
    public string Reason { get; set; }
}

/// <summary>
/// Adds the quantity to refund for that order line; the response returns the resulting amount.
/// </summary>
public class OrderGoodRefundMoneyRequestDto : AfterSaleTypeRequestDto
{
    public int Quantity { get; set; }
}

public class OrderGoodRefundMoneyResponseDto
{
    public decimal RefundMoney { get; set; }
}

/// <summary>
/// Inherits OrderGoodsId and Quantity, so a create request carries the same inputs as the refund
/// quote.
/// </summary>
public class CreateShopAfterSalesOrderRequestDto : OrderGoodRefundMoneyRequestDto
{
    public AfterSaleType Type { get; set; }
    public AfterSaleGoodsStatus GoodsStatus { get; set; }
    public string Reason { get; set; }
    public string Description { get; set; }
}

/// <summary>
/// Inherits every request field and adds the server-assigned id, number, refund amount, status,
/// return shipment details and time, plus the order line as OrderGoodsDto.
/// </summary>
public class AfterSalesOrderResponseDto : CreateShopAfterSalesOrderRequestDto
{
    public Guid Id { get; set; }
    public string AfterSaleNo { get; set; }
    /// <summary>
    /// The same field name as OrderGoodRefundMoneyResponseDto. Here it is the amount recorded on
    /// the after-sales order.
    /// </summary>
    public decimal RefundMoney { get; set; }
    public AfterSaleStatus Status { get; set; }
    public string ReturnLogisticsCompany { get; set; }
    public string ReturnLogisticsNo { get; set; }
    public DateTime CreationTime { get; set; }
    public OrderGoodsDto OrderGoods { get; set; }
}

public class CreateShopAfterSalesOrderResponseDto : AfterSalesOrderResponseDto { }
public class AfterSalesOrderPageResponseDto : AfterSalesOrderResponseDto { }

public class AfterSalesOrderPageRequestDto : PagedAndSortedResultRequestDto
{
    /// <summary>
    /// Nullable, so a request can leave the status filter unset.
    /// </summary>
    public AfterSaleStatus? Status { get; set; }
}

/// <summary>
/// Carries logistics fields beside the new status; ReturnLogisticsCompany and ReturnLogisticsNo on
/// the response are separate fields.
/// </summary>
public class AfterSaleStatusChangeRequestDto
{
    public AfterSaleStatus Status { get; set; }
    public string LogisticsCompany { get; set; }
    public string LogisticsNo { get; set; }
}

/// <summary>
/// Returns only the id and the resulting status, not the full order.
/// </summary>
public class AfterSaleStatusChangeResponseDto
{
    public Guid Id { get; set; }
    public AfterSaleStatus Status { get; set; }
}
