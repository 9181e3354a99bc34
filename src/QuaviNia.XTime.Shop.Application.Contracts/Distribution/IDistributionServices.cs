/*
 * Distribution service contracts: admin members, groups, statistics and export; admin levels;
 * admin commission listing; and user-side membership, invite code, relationships and shop
 * commission views. Because Admin and Dto both declare DistributionGroupsUserDto and
 * CreateUpdateDistributionGroupsUserResponseDto, the aliases bind the bare names to the Admin
 * versions.
 */
using Microsoft.AspNetCore.Mvc;
using QuaviNia.XTime.Shop.Distribution.Dto;
using QuaviNia.XTime.Shop.Distribution.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.ShopDistribution;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using DistributionGroupsUserDto = QuaviNia.XTime.Shop.Distribution.Dto.Admin.DistributionGroupsUserDto;
using CreateUpdateDistributionGroupsUserResponseDto = QuaviNia.XTime.Shop.Distribution.Dto.Admin.CreateUpdateDistributionGroupsUserResponseDto;

namespace QuaviNia.XTime.Shop.Distribution
{
    /// <summary>
    /// Member updates take the member id inside the request body, while group update and delete
    /// take groupId as a separate argument.
    /// </summary>
    public interface IDistributionAdminAppService : IApplicationService
    {
        Task<PagedResultDto<DistributionGroupsUserPageResponseDto>> GetDistributionGroupsUserPageAsync(DistributionGroupsUserPageRequestDto input);
        Task<CreateUpdateDistributionGroupsUserResponseDto> UpdateStatusAsync(DistributionGroupsUserUpdateStatusDto input);
        Task<CreateUpdateDistributionGroupsUserResponseDto> UpdateReviewStatusAsync(DistributionGroupsUserUpdateReviewStatusDto input);
        Task<CreateUpdateDistributionGroupsUserResponseDto> UpdateAsync(DistributionGroupsUserUpdateDto input);
        /// <summary>
        /// Returns the Admin DistributionGroupsUserDto through the alias.
        /// </summary>
        Task<DistributionGroupsUserDto> SelectAsync(Guid id);
        Task<PagedResultDto<DistributionGroupsPageResponseDto>> GetDistributionGroupsPageAsync(DistributionGroupsPageRequestDto input);
        Task<CreateUpdateDistributionGroupsResponseDto> CreateAsync(DistributionGroupCreateRequestDto input);
        Task UpdateDistributionGroupsAsync(Guid groupId, DistributionGroupsUpdateRequestDto input);
        Task DeleteDistributionGroupsAsync(Guid groupId);
        Task<PagedResultDto<DistributionUserStatisticsPageResponseDto>> GetDistributionUserStatiticsInfoPageAsync(DistributionUserStatiticsInfoPageRequestDto input);
        Task<DistributionUserStatisticsDto> SelectStatisticsAsync(Guid id);
        /// <summary>
        /// Returns an IActionResult rather than a DTO, so the method shapes the HTTP response
        /// itself, which needs the Microsoft.AspNetCore.Mvc import. It takes the same filter as the
        /// statistics page.
        /// </summary>
        Task<IActionResult> DistributionUserStatisticsExportAsync(DistributionUserStatiticsInfoPageRequestDto input);
    }

    /// <summary>
    /// Same pattern as the coupon admin contract: the id is a separate argument for update, delete,
    /// read and status change.
    /// </summary>
    public interface IDistributionLevelsAdminAppService : IApplicationService
    {
        Task<PagedResultDto<GetDistributionLevelPageResponseDto>> GetDistributionLevelPageAsync(GetDistributionLevelPageRequestDto input);
        Task<CreateDistributionLevelResponseDto> CreateDistributionLevelAsync(CreateDistributionLevelRequestDto input);
        Task UpdateDistributionLevelAsync(Guid id, UpdateDistributionLevelRequestDto input);
        Task DeleteDistributionLevelAsync(Guid id);
        Task<GetDistributionLevelResponseDto> GetDistributionLevelAsync(Guid id);
        Task UpdateDistributionLevelStatusAsync(Guid id, UpdateDistributionLevelStatusRequestDto input);
    }

    public interface IShopDistributionAdminAppService : IApplicationService
    {
        Task<PagedResultDto<ShopDistributionCommissionPageResponseDto>> GetShopDistributionCommissionPageAsync(ShopDistributionCommissionPageRequestDto input);
    }

    public interface IDistributionAppService : IApplicationService
    {
        /// <summary>
        /// The Dto. prefix is required; without it the bare names resolve to the Admin types
        /// through the aliases.
        /// </summary>
        Task<Dto.CreateUpdateDistributionGroupsUserResponseDto> CreateAsync(DistributionGroupUserCreateRequestDto input);
        /// <summary>
        /// Takes no id, so which membership to return is decided outside the arguments.
        /// </summary>
        Task<Dto.DistributionGroupsUserDto> SelectAsync();
    }

    public interface IDistributionUserCodesAppService : IApplicationService
    {
        Task<DistributionUserCodesDto> SelectAsync();
    }

    public interface IDistributionUserRelationshipAppService : IApplicationService
    {
        Task<PagedResultDto<DistributionUserRelationshipPageResponseDto>> GetPageAsync(DistributionUserRelationshipPageRequestDto input);
        /// <summary>
        /// Creates the link from an invite code string, not from an inviter id.
        /// </summary>
        Task<DistributionUserRelationshipCreateResponseDto> CreateUserRelationshipAsync(CreateUserRelationshipRequestDto input);
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    /// <summary>
    /// Declared in the Shop namespace beside the user coupon contract; its DTOs come from
    /// Shop.Dto.ShopDistribution.
    /// </summary>
    public interface IShopDistributionAppService : IApplicationService
    {
        Task<ShopDistributionUserCommissionResponseDto> GetUserCommissionAsync(ShopDistributionUserCommissionRequestDto input);
        Task<PagedResultDto<ShopDistributionOrderPageResponseDto>> GetShopDistributionOrderPageAsync(ShopDistributionOrderPageRequestDto input);
        Task<PagedResultDto<ShopDistributionMemberPageResponseDto>> GetShopDistributionMemberPageAsync(ShopDistributionMemberPageRequestDto input);
    }
}
