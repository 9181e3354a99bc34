/*
 * Request and response shapes for a total order's invoice, built as an inheritance chain so each
 * response carries the fields of the request it answers. The amount lookup starts from a bare
 * total-order id, and the invoice request adds title, tax number and amount. The info response
 * then adds id, status and creation time, and four named variants reuse it unchanged.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopTotalOrderInvoice;

public class ShopTotalOrderInvoiceAmountRequestDto
{
    public Guid TotalOrderId { get; set; }
}

public class ShopTotalOrderInvoiceAmountResponseDto : ShopTotalOrderInvoiceAmountRequestDto
{
    public decimal InvoiceAmount { get; set; }
}

public class UpdateShopTotalOrderInvoiceRequestDto
{
    public string Title { get; set; }
    public string TaxNumber { get; set; }
    /// <summary>
    /// Cancel is a plain bool, so an update body that omits it binds as false.
    /// </summary>
    public bool Cancel { get; set; }
}

public class ShopTotalOrderInvoiceRequestDto : ShopTotalOrderInvoiceAmountRequestDto
{
    public string Title { get; set; }
    public string TaxNumber { get; set; }
    public decimal Amount { get; set; }
}

public class ShopTotalOrderInvoiceInfoResponseDto : ShopTotalOrderInvoiceRequestDto
{
    public Guid Id { get; set; }
    public InvoiceStatus Status { get; set; }
    public DateTime CreationTime { get; set; }
}

public class ShopTotalOrderInvoiceResponseDto : ShopTotalOrderInvoiceInfoResponseDto { }
public class UpdateShopTotalOrderInvoiceResponseDto : ShopTotalOrderInvoiceInfoResponseDto { }
public class UpdateShopTotalOrderInvoiceStatusResponseDto : ShopTotalOrderInvoiceInfoResponseDto { }
public class ShopTotalOrderInvoicePageResponseDto : ShopTotalOrderInvoiceInfoResponseDto { }
/// <summary>
/// Paging and sorting come from the ABP base type, with its skip count, max result count and
/// sorting; no filter fields are added.
/// </summary>
public class ShopTotalOrderInvoicePageRequestDto : PagedAndSortedResultRequestDto { }

public class UpdateShopTotalOrderInvoiceStatusRequestDto
{
    public InvoiceStatus Status { get; set; }
}
