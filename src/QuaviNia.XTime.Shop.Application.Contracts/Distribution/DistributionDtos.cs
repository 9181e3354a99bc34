/*
 * User-side distribution shapes: applying with a real name and phone, reading one's membership,
 * reading an invite code, and binding to an inviter by code.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Distribution.Dto;

public class DistributionGroupUserCreateRequestDto
{
    public string RealName { get; set; }
    public string Phone { get; set; }
}

/// <summary>
/// Extends the apply request, so the stored RealName and Phone return with the member's ids, group,
/// review and enable states.
/// </summary>
public class DistributionGroupsUserDto : DistributionGroupUserCreateRequestDto
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public Guid? GroupId { get; set; }
    public string GroupName { get; set; }
    public ReviewStatus ReviewStatus { get; set; }
    public EnableStatus Status { get; set; }
    public DateTime CreationTime { get; set; }
}

public class CreateUpdateDistributionGroupsUserResponseDto : DistributionGroupsUserDto { }

public class DistributionUserCodesDto
{
    public string Code { get; set; }
}

public class CreateUserRelationshipRequestDto
{
    /// <summary>
    /// The inviter is named by code; the response reports the bound InviterUserId.
    /// </summary>
    public string InviteCode { get; set; }
}

public class DistributionUserRelationshipCreateResponseDto
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public Guid InviterUserId { get; set; }
    public DateTime CreationTime { get; set; }
}

public class DistributionUserRelationshipPageResponseDto : DistributionUserRelationshipCreateResponseDto { }
/// <summary>
/// Only paging and sorting; there are no filters.
/// </summary>
public class DistributionUserRelationshipPageRequestDto : PagedAndSortedResultRequestDto { }
