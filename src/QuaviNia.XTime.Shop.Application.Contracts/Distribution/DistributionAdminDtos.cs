/*
 * Admin shapes for distribution: member review and status, commission groups, per-user statistics,
 * levels and commission listings. Several are empty subclasses of user-side or shop types, so
 * admin and user endpoints share fields under distinct names.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Distribution.Dto.Admin;

/// <summary>
/// Same name as the Dto.DistributionGroupsUserDto it extends; the Dto. prefix selects the user-side
/// base, and code that sees both namespaces must alias or qualify one, as the distribution
/// contracts do.
/// </summary>
public class DistributionGroupsUserDto : Dto.DistributionGroupsUserDto { }
public class CreateUpdateDistributionGroupsUserResponseDto : Dto.CreateUpdateDistributionGroupsUserResponseDto { }
/// <summary>
/// Page rows reuse the user-side member fields, including RealName and Phone.
/// </summary>
public class DistributionGroupsUserPageResponseDto : Dto.DistributionGroupsUserDto { }

public class DistributionGroupsUserPageRequestDto : PagedAndSortedResultRequestDto
{
    public string UserName { get; set; }
    public Guid? GroupId { get; set; }
    /// <summary>
    /// Each filter is nullable or a reference type, so a request can leave any of them unset.
    /// </summary>
    public EnableStatus? Status { get; set; }
    public ReviewStatus? ReviewStatus { get; set; }
}

/// <summary>
/// Carries the member Id in the body, whereas the coupon and level status calls take the id as a
/// separate argument.
/// </summary>
public class DistributionGroupsUserUpdateStatusDto
{
    public Guid Id { get; set; }
    public EnableStatus Status { get; set; }
}

public class DistributionGroupsUserUpdateDto
{
    public Guid Id { get; set; }
    public Guid? GroupId { get; set; }
}

/// <summary>
/// Extends the group update, so one review call carries both the new ReviewStatus and a GroupId.
/// </summary>
public class DistributionGroupsUserUpdateReviewStatusDto : DistributionGroupsUserUpdateDto
{
    public ReviewStatus ReviewStatus { get; set; }
}

public class DistributionGroupCreateRequestDto
{
    public string Name { get; set; }
    public decimal CommissionRate { get; set; }
}

public class DistributionGroupsUpdateRequestDto : DistributionGroupCreateRequestDto { }

/// <summary>
/// Response repeats Name and CommissionRate and adds Id and CreationTime.
/// </summary>
public class CreateUpdateDistributionGroupsResponseDto : DistributionGroupCreateRequestDto
{
    public Guid Id { get; set; }
    public DateTime CreationTime { get; set; }
}

public class DistributionGroupsPageResponseDto : CreateUpdateDistributionGroupsResponseDto { }

public class DistributionGroupsPageRequestDto : PagedAndSortedResultRequestDto
{
    public string Name { get; set; }
}

public class DistributionUserStatiticsInfoPageRequestDto : PagedAndSortedResultRequestDto
{
    public string UserName { get; set; }
}

/// <summary>
/// One row per user with invite, order and commission totals; Id and UserId are separate fields.
/// </summary>
public class DistributionUserStatisticsDto
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public int InviteCount { get; set; }
    public int OrderCount { get; set; }
    public decimal Commission { get; set; }
}

public class DistributionUserStatisticsPageResponseDto : DistributionUserStatisticsDto { }

public class CreateDistributionLevelRequestDto
{
    public string Name { get; set; }
    public int Rank { get; set; }
    public decimal CommissionRate { get; set; }
    public EnableStatus Status { get; set; }
}

public class UpdateDistributionLevelRequestDto : CreateDistributionLevelRequestDto { }

public class GetDistributionLevelResponseDto : CreateDistributionLevelRequestDto
{
    public Guid Id { get; set; }
    public DateTime CreationTime { get; set; }
}

public class CreateDistributionLevelResponseDto : GetDistributionLevelResponseDto { }
public class GetDistributionLevelPageResponseDto : GetDistributionLevelResponseDto { }

public class GetDistributionLevelPageRequestDto : PagedAndSortedResultRequestDto
{
    public string Name { get; set; }
}

public class UpdateDistributionLevelStatusRequestDto
{
    public EnableStatus Status { get; set; }
}

/// <summary>
/// Adds an InviterUserId filter that the user-side order request lacks.
/// </summary>
public class ShopDistributionCommissionPageRequestDto : PagedAndSortedResultRequestDto
{
    public CommissionStatus? Status { get; set; }
    public Guid? InviterUserId { get; set; }
}

/// <summary>
/// Admin commission rows are the user-side order-commission row from Shop.Dto.ShopDistribution.
/// </summary>
public class ShopDistributionCommissionPageResponseDto : Shop.Dto.ShopDistribution.ShopDistributionOrderPageResponseDto { }
