/*
 * Admin request and response shapes for coupons; each response type inherits every create field
 * and adds Id, ReceivedCount and CreationTime, so a read returns the same fields an admin writes.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Coupon.Dto.Admin;

public class CreateShopCouponsRequestDto
{
    public string Name { get; set; }
    public CouponType Type { get; set; }
    public decimal Threshold { get; set; }
    public decimal Amount { get; set; }
    public decimal DiscountRate { get; set; }
    /// <summary>
    /// Starts as an empty list, so a request that omits SkuIds binds to an empty collection rather
    /// than null.
    /// </summary>
    public List<Guid> SkuIds { get; set; } = [];
    public int TotalCount { get; set; }
    /// <summary>
    /// Defaults to 1 when the request leaves it out.
    /// </summary>
    public int LimitPerUser { get; set; } = 1;
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public EnableStatus Status { get; set; }
}

public class UpdateShopCouponsRequestDto : CreateShopCouponsRequestDto { }

public class GetShopCouponsResponseDto : CreateShopCouponsRequestDto
{
    public Guid Id { get; set; }
    public int ReceivedCount { get; set; }
    public DateTime CreationTime { get; set; }
}

public class CreateShopCouponsResponseDto : GetShopCouponsResponseDto { }
public class GetShopCouponsPageResponseDto : GetShopCouponsResponseDto { }

public class GetShopCouponsPageRequestDto : PagedAndSortedResultRequestDto
{
    public string Name { get; set; }
    /// <summary>
    /// Nullable so the filter can be left unset; a plain enum would bind a missing value as its
    /// zero member.
    /// </summary>
    public EnableStatus? Status { get; set; }
}

public class UpdateShopCouponsStatusRequestDto
{
    public EnableStatus Status { get; set; }
}
