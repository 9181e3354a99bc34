/*
 * Carries logistics queries and their results: a lookup by total order or order id, one row per
 * shipment with company, number and ship time, and paged and after-sale variants.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Shop.Dto.Logistic;

public class GetLogisticRequestDto
{
    /// <summary>
    /// Both ids are nullable, so a request can name either one, both or neither.
    /// </summary>
    public Guid? TotalOrderId { get; set; }
    public Guid? OrderId { get; set; }
}

public class GetShopOrderLogisticResponseDto
{
    public Guid Id { get; set; }
    public string OrderNo { get; set; }
    public string LogisticsCompany { get; set; }
    public string LogisticsNo { get; set; }
    /// <summary>
    /// ShipTime is nullable, so a row can exist without a ship time.
    /// </summary>
    public DateTime? ShipTime { get; set; }
}

public class GetLogisticsPageResponseDto : GetShopOrderLogisticResponseDto { }

public class GetLogisticResponseDto
{
    public List<GetShopOrderLogisticResponseDto> Logistics { get; set; }
}

public class GetAfterSaleOrderLogisticRequestDto
{
    public Guid AfterSaleOrderId { get; set; }
}

public class GetLogisticsPageRequestDto : PagedAndSortedResultRequestDto { }
