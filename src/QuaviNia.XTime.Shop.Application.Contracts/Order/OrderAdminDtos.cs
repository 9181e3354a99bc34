/*
 * Admin-side order shapes: a paged filter by status, order number or user, and a sub-order row
 * extended with total order, user and times. Small update bodies cover status with logistics,
 * remark, price and address.
 */
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Order.Dto.Admin;

public class OrdersPageRequestDto : PagedAndSortedResultRequestDto
{
    /// <summary>
    /// Status and UserId are nullable, so leaving them unset binds to null rather than to a default
    /// enum value or empty Guid.
    /// </summary>
    public OrderStatus? Status { get; set; }
    public string OrderNo { get; set; }
    public Guid? UserId { get; set; }
}

public class OrdersDto : SubOrderDto
{
    public Guid TotalOrderId { get; set; }
    public Guid UserId { get; set; }
    public DateTime? ShipTime { get; set; }
    public DateTime CreationTime { get; set; }
}

public class OrdersPageResponseDto : OrdersDto { }
public class OrderCreateUpdateResponseDto : OrdersDto { }

public class UpdateOrderStatusRequestDto
{
    public OrderStatus Status { get; set; }
    public string LogisticsCompany { get; set; }
    public string LogisticsNo { get; set; }
}

public class UpdateOrderRemarkRequestDto
{
    public string Remark { get; set; }
}

public class UpdateOrderPriceRequestDto
{
    public decimal Amount { get; set; }
}

/// <summary>
/// Reuses the receiver name, phone and address fields of OrderAddressDto without additions.
/// </summary>
public class UpdateOrderAddressRequestDto : OrderAddressDto { }
