/*
 * User-side commission shapes: a totals summary, paged commission rows tied to orders, and paged
 * invited members with their commission.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopDistribution;

/// <summary>
/// Empty; the summary takes no parameters.
/// </summary>
public class ShopDistributionUserCommissionRequestDto { }

public class ShopDistributionUserCommissionResponseDto
{
    /// <summary>
    /// Three independent figures; nothing in this type ties Total to Settled plus Pending.
    /// </summary>
    public decimal Total { get; set; }
    public decimal Settled { get; set; }
    public decimal Pending { get; set; }
}

public class ShopDistributionOrderPageRequestDto : PagedAndSortedResultRequestDto
{
    public CommissionStatus? Status { get; set; }
}

public class ShopDistributionOrderPageResponseDto
{
    public Guid Id { get; set; }
    public Guid InviterUserId { get; set; }
    public Guid UserId { get; set; }
    public Guid TotalOrderId { get; set; }
    public string OrderNo { get; set; }
    public decimal OrderAmount { get; set; }
    /// <summary>
    /// Rate and Amount are stored beside OrderAmount; no calculation between them happens here.
    /// </summary>
    public decimal Rate { get; set; }
    public decimal Amount { get; set; }
    public CommissionStatus Status { get; set; }
    public DateTime? SettledTime { get; set; }
    public DateTime CreationTime { get; set; }
}

public class ShopDistributionMemberPageRequestDto : PagedAndSortedResultRequestDto { }

/// <summary>
/// Adds Commission to the relationship row.
/// </summary>
public class ShopDistributionMemberPageResponseDto : Distribution.Dto.DistributionUserRelationshipPageResponseDto
{
    public decimal Commission { get; set; }
}
