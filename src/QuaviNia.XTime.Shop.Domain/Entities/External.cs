/*
 * Records kept for two outside services: BaoFu account applications and LinkedMall orders. Their
 * status fields are free strings rather than enums, so the schema does not limit their values.
 */
namespace QuaviNia.XTime.Shop.Entities;

/// <summary>宝付开户申请</summary>
public class BfAccount
{
    public Guid Id { get; set; }
    /// <summary>
    /// RegisterId, Opened, State and ContractNo share their names with the fields of BaoFu's
    /// CreateAccountQueryResponseDto.
    /// </summary>
    public Guid RegisterId { get; set; }
    public string MerchantName { get; set; }
    public string LegalPerson { get; set; }
    public string Phone { get; set; }
    public string BankCardNo { get; set; }
    public bool Opened { get; set; }
    public string State { get; set; }
    public string ContractNo { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

/// <summary>An order made through LinkedMall, kept up to date by the mall's callbacks.</summary>
public class LinkedMallOrder
{
    public Guid Id { get; set; }
    public string DistributionTradeId { get; set; }
    public string LmItemId { get; set; }
    public string SkuId { get; set; }
    public int Quantity { get; set; }
    public decimal TotalAmount { get; set; }
    public string Status { get; set; }
    public string LogisticsCompany { get; set; }
    public string LogisticsNo { get; set; }
    public string RefundStatus { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}
