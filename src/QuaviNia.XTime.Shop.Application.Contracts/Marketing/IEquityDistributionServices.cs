/*
 * Declares the equity card distribution contracts: admin management of promoters, groups, group
 * members, statistics and levels, and user-side queries on invite codes and referral
 * relationships. Every interface extends ABP's IApplicationService. Lists come back as
 * PagedResultDto, apart from one unpaged group list. The Microsoft.AspNetCore.Mvc import is needed
 * because the statistics export returns IActionResult instead of a DTO.
 */
using Microsoft.AspNetCore.Mvc;
using QuaviNia.XTime.Shop.Distribution.Dto;
using QuaviNia.XTime.Shop.Marketing.Dto;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Marketing;

public interface IEquityCardDistributionAdminAppService : IApplicationService
{
    Task<EquityCardDistributionPromoterCreateUpdateResponseDto> AddEquityCardDistributionPromoterAsync(EquityCardDistributionPromoterCreateDto input);
    /// <summary>
    /// The promoter is addressed by userId, not by a promoter record id, and the new status comes
    /// in the request DTO.
    /// </summary>
    Task<EquityCardDistributionPromoterCreateUpdateResponseDto> ChangeEquityCardDistributionPromoterStatusAsync(Guid userId, EquityCardDistributionPromoterStatusChangeDto input);
    Task<PagedResultDto<EquityCardDistributionStatisticPageResponseDto>> GetEquityCardDistributionStatisticPageAsync(EquityCardDistributionStatisticPageRequestDto input);
    /// <summary>
    /// Reuses the statistics page request, so an export accepts the same filters as the paged view.
    /// Returning IActionResult lets the method hand back a file response directly.
    /// </summary>
    Task<IActionResult> ExcelExportDistributionStatisticAsync(EquityCardDistributionStatisticPageRequestDto input);
    Task<EquityCardDistributionGroupsCreateResponseDto> CreateEquityCardDistributionGroupsAsync(EquityCardDistributionGroupsCreateRequestDto input);
    /// <summary>
    /// Update and delete return a bare Task, so the caller gets no result object and learns of
    /// failure only through an exception.
    /// </summary>
    Task UpdateEquityCardDistributionGroupsAsync(Guid groupId, EquityCardDistributionGroupsUpdateRequestDto input);
    Task DeleteEquityCardDistributionGroupsAsync(Guid groupId);
    Task<PagedResultDto<EquityCardDistributionGroupsPageResponseDto>> GetEquityCardDistributionGroupsPageAsync(EquityCardDistributionGroupsPageRequestDto input);
    /// <summary>
    /// Returns the same row type as the paged query, but as one unpaged list driven by its own list
    /// request.
    /// </summary>
    Task<List<EquityCardDistributionGroupsPageResponseDto>> GetEquityCardDistributionGroupsListAsync(EquityCardDistributionGroupsListRequestDto input);
    Task<EquityCardDistributionGroupsResponseDto> GetEquityCardDistributionGroupsAsync(Guid groupId);
    Task<EquityCardDistributionGroupsUserCreateResponseDto> CreateEquityCardDistributionGroupsUserAsync(EquityCardDistributionGroupsUserCreateRequestDto input);
    Task<PagedResultDto<EquityCardDistributionGroupsUserPageResponseDto>> GetEquityCardDistributionGroupsUserPageAsync(EquityCardDistributionGroupsUserPageRequestDto input);
    /// <summary>
    /// Group members are addressed by their own groupUserId, not by the group id plus user id.
    /// </summary>
    Task DeleteEquityCardDistributionGroupsUserAsync(Guid groupUserId);
    Task UpdateEquityCardDistributionGroupsUserAsync(Guid groupUserId, EquityCardDistributionGroupsUserUpdateRequestDto input);
    Task<PagedResultDto<EquityCardDistributionUserPageResponseDto>> GetEquityCardDistributionUserPageAsync(EquityCardDistributionUserPageRequestDto input);
}

/// <summary>
/// Uses the generic names GetPageAsync, GetAsync, CreateAsync, UpdateAsync and DeleteAsync, each
/// with a level-specific request and response DTO.
/// </summary>
public interface IEquityCardDistributionLevelsAdminAppService : IApplicationService
{
    Task<PagedResultDto<EquityCardDistributionLevelsPageResponseDto>> GetPageAsync(EquityCardDistributionLevelsPageRequestDto input);
    Task<EquityCardDistributionLevelResponseDto> GetAsync(Guid id);
    Task<EquityCardsDistributionLevelCreateResponseDto> CreateAsync(EquityCardsDistributionLevelCreateRequestDto input);
    Task<EquityCardsDistributionLevelUpdateResponseDto> UpdateAsync(Guid id, EquityCardsDistributionLevelUpdateRequestDto input);
    Task<EquityCardsDistributionLevelDeleteResponseDto> DeleteAsync(Guid id);
}

public interface IEquityCardDistributionUserCodesAppService : IApplicationService
{
    /// <summary>
    /// Takes no arguments, so which user's codes are returned is not part of the signature.
    /// </summary>
    Task<EquityCardDistributionUserCodesDto> SelectAsync();
}

/// <summary>
/// GetPageAsync and SelectAsync are overloaded and told apart only by parameter type. Changing one
/// of these request DTOs into another's type, or passing null literals, would make the call
/// ambiguous or bind it to a different query.
/// </summary>
public interface IEquityCardDistributionUserRelationshipAppService : IApplicationService
{
    Task<PagedResultDto<DistributionUserRelationshipPageResponseDto>> GetPageAsync(DistributionUserRelationshipPageRequestDto input);
    /// <summary>
    /// This SelectAsync takes an id and returns one statistics object; the two overloads that take
    /// request DTOs return paged detail and friend lists.
    /// </summary>
    Task<EquityCardUserStatisticsInfoDto> SelectAsync(Guid id);
    Task<PagedResultDto<EquityCardUserStatisticsInfoPageResponseDto>> GetPageAsync(EquityCardUserStatisticsInfoPageRequestDto input);
    Task<PagedResultDto<EquityCardDistributionUserRelationshipDetailPageResponseDto>> SelectAsync(EquityCardDistributionUserRelationshipDetailRequestDto input);
    Task<PagedResultDto<EquityCardDistributionUserRelationshipFriendPageResponseDto>> SelectAsync(EquityCardDistributionUserRelationshipFriendRequestDto input);
    /// <summary>
    /// Level details get a separate name, so they don't add another SelectAsync(Guid) overload,
    /// which would conflict with the one above.
    /// </summary>
    Task<EquityCardUserLevelDetailInfoDto> SelectLevelDetailAsync(Guid id);
}
