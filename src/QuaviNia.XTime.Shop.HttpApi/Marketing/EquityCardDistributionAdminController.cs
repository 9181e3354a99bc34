/*
 * Provides admin endpoints for equity card distribution: registering promoters and switching their
 * status, paging and exporting promoter statistics, managing permission groups, and linking users
 * to those groups. Every action is a thin pass-through that awaits one method on the injected
 * distribution admin service, so paging, validation and persistence rules live there. The route
 * prefix /api/shop/admin/equity-card is shared with the distribution levels controller, so any new
 * template here must stay distinct from that controller's. Two actions matching the same method
 * and path make ASP.NET Core fail the request with an ambiguous-match error.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuaviNia.XTime.Shop.Marketing
{
    /// <summary>
    /// 权益卡分销控制器（管理端）
    /// </summary>
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("/api/shop/admin/equity-card")]
    public class EquityCardDistributionAdminController : ShopController
    {
        /// <summary>
        /// Assigned once in the constructor and used by every action; no other state is kept
        /// between requests.
        /// </summary>
        private readonly IEquityCardDistributionAdminAppService _distributionAdminAppService;

        public EquityCardDistributionAdminController(IEquityCardDistributionAdminAppService distributionAdminAppService)
        {
            _distributionAdminAppService = distributionAdminAppService;
        }

        /// <summary>
        /// 新增分销员
        /// </summary>
        [Route("distribution-promoter")]
        [Authorize("Shop.Admin.EquityCardDistributionLevels.Create")]
        [HttpPost]
        public async Task<EquityCardDistributionPromoterCreateUpdateResponseDto> AddEquityCardDistributionPromoterAsync(EquityCardDistributionPromoterCreateDto input)
        {
            // Creating a promoter here and changing a promoter's status below are both gated by
            // EquityCardDistributionLevels policies, so granting those policies also grants
            // promoter management.
            return await _distributionAdminAppService.AddEquityCardDistributionPromoterAsync(input);
        }

        /// <summary>
        /// 修改权益卡分销员状态
        /// </summary>
        [Route("distribution-promoter-status/{userId}")]
        [Authorize("Shop.Admin.EquityCardDistributionLevels.Update")]
        [HttpPut]
        public async Task<EquityCardDistributionPromoterCreateUpdateResponseDto> ChangeEquityCardDistributionPromoterStatusAsync(Guid userId,
            EquityCardDistributionPromoterStatusChangeDto input)
        {
            // The promoter is identified by the userId route value, while the new status travels
            // in the DTO, and both go to the service unchanged.
            return await _distributionAdminAppService.ChangeEquityCardDistributionPromoterStatusAsync(userId, input);
        }

        /// <summary>
        /// 获取权益卡分销员统计分页数据
        /// </summary>
        [Route("distribution-statistic-page")]
        [Authorize("Shop.Admin.EquityCardDistributionStatistic")]
        [HttpGet]
        public async Task<PagedResultDto<EquityCardDistributionStatisticPageResponseDto>> GetEquityCardDistributionStatisticPageAsync(EquityCardDistributionStatisticPageRequestDto input)
        {
            return await _distributionAdminAppService.GetEquityCardDistributionStatisticPageAsync(input);
        }


        /// <summary>
        /// 导出权益卡分销员统计Excel
        /// </summary>
        [Route("distribution-statistic-export")]
        [HttpGet]
        [Authorize("Shop.Admin.EquityCardDistributionStatistic")]
        public async Task<IActionResult> ExcelExportDistributionStatisticAsync(EquityCardDistributionStatisticPageRequestDto input)
        {
            // The service builds the IActionResult itself, so the file content, content type and
            // download name reach the client exactly as the service produced them. Export takes
            // the same filter DTO as the statistics page, so both accept the same criteria.
            return await _distributionAdminAppService.ExcelExportDistributionStatisticAsync(input);
        }

        /// <summary>
        /// 创建权益卡分销员相关权限组
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionGroups.Create")]
        [HttpPost("distribution-groups")]
        public async Task<EquityCardDistributionGroupsCreateResponseDto> CreateEquityCardDistributionGroupsAsync(EquityCardDistributionGroupsCreateRequestDto input)
        {
            // The group actions put their path on the verb attribute instead of a separate Route
            // attribute; both forms yield the same route under the controller prefix.
            return await _distributionAdminAppService.CreateEquityCardDistributionGroupsAsync(input);
        }

        /// <summary>
        /// 修改权益卡分销员相关权限组
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionGroups.Update")]
        [HttpPut("distribution-groups/{groupId}")]
        public async Task UpdateEquityCardDistributionGroupsAsync(Guid groupId, EquityCardDistributionGroupsUpdateRequestDto input)
        {
            // Update and delete of a group return no body, so any outcome other than success
            // reaches the client only as an exception thrown by the service.
            await _distributionAdminAppService.UpdateEquityCardDistributionGroupsAsync(groupId, input);
        }

        /// <summary>
        /// 删除权益卡分销员相关权限组
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionGroups.Delete")]
        [HttpDelete("distribution-groups/{groupId}")]
        public async Task DeleteEquityCardDistributionGroupsAsync(Guid groupId)
        {
            await _distributionAdminAppService.DeleteEquityCardDistributionGroupsAsync(groupId);
        }

        /// <summary>
        /// 获取权益卡分销员相关权限组分页数据
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionGroups")]
        [HttpGet("distribution-groups-page")]
        public async Task<PagedResultDto<EquityCardDistributionGroupsPageResponseDto>> GetEquityCardDistributionGroupsPageAsync(EquityCardDistributionGroupsPageRequestDto input)
        {
            return await _distributionAdminAppService.GetEquityCardDistributionGroupsPageAsync(input);
        }

        /// <summary>
        /// 获取权益卡分销员相关权限组列表数据
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionGroups")]
        [HttpGet("distribution-groups-list")]
        public async Task<List<EquityCardDistributionGroupsPageResponseDto>> GetEquityCardDistributionGroupsListAsync(EquityCardDistributionGroupsListRequestDto input)
        {
            // Returns the same row DTO as the paging action, but as a plain list with no total
            // count, driven by a separate list request DTO.
            return await _distributionAdminAppService.GetEquityCardDistributionGroupsListAsync(input);
        }

        /// <summary>
        /// 获取权益卡分销员相关权限组详情
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionGroups")]
        [HttpGet("distribution-groups/{groupId}")]
        public async Task<EquityCardDistributionGroupsResponseDto> GetEquityCardDistributionGroupsAsync(Guid groupId)
        {
            return await _distributionAdminAppService.GetEquityCardDistributionGroupsAsync(groupId);
        }

        /// <summary>
        /// 创建权益卡相关权限组用户关联
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionUserGroups.Create")]
        [HttpPost("distribution-usergroup")]
        public async Task<EquityCardDistributionGroupsUserCreateResponseDto> CreateEquityCardDistributionGroupsUserAsync(EquityCardDistributionGroupsUserCreateRequestDto input)
        {
            // The create path uses the segment "distribution-usergroup", while the page, update
            // and delete paths use "distribution-user-group", so clients must call each path
            // exactly as written.
            return await _distributionAdminAppService.CreateEquityCardDistributionGroupsUserAsync(input);
        }

        /// <summary>
        /// 获取权益卡相关权限组用户关联分页数据
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionUserGroups")]
        [HttpGet("distribution-user-group-page")]
        public async Task<PagedResultDto<EquityCardDistributionGroupsUserPageResponseDto>> GetEquityCardDistributionGroupsUserPageAsync(EquityCardDistributionGroupsUserPageRequestDto input)
        {
            return await _distributionAdminAppService.GetEquityCardDistributionGroupsUserPageAsync(input);
        }

        /// <summary>
        /// 删除权益卡相关权限组用户关联
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionUserGroups.Delete")]
        [HttpDelete("distribution-user-group/{groupUserId}")]
        public async Task DeleteEquityCardDistributionGroupsUserAsync(Guid groupUserId)
        {
            // User-group links are deleted and updated by their own groupUserId, not by the group
            // id or the user id.
            await _distributionAdminAppService.DeleteEquityCardDistributionGroupsUserAsync(groupUserId);
        }

        /// <summary>
        /// 修改权益卡相关权限组用户关联
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionUserGroups.Update")]
        [HttpPut("distribution-user-group/{groupUserId}")]
        public async Task UpdateEquityCardDistributionGroupsUserAsync(Guid groupUserId, EquityCardDistributionGroupsUserUpdateRequestDto input)
        {
            await _distributionAdminAppService.UpdateEquityCardDistributionGroupsUserAsync(groupUserId, input);
        }

        /// <summary>
        /// 获取权益卡用户分页数据
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionUserGroups")]
        [HttpGet("distribution-user-group-list")]
        public async Task<PagedResultDto<EquityCardDistributionUserPageResponseDto>> GetEquityCardDistributionUserPageAsync(EquityCardDistributionUserPageRequestDto input)
        {
            // Returns a paged result of distribution users and shares the user-group read policy
            // with the page action above.
            return await _distributionAdminAppService.GetEquityCardDistributionUserPageAsync(input);
        }
    }
}
