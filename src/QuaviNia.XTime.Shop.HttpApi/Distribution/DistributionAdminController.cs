/*
 * Exposes the admin distribution endpoints under api/shop/admin/distribution for three areas:
 * distributor group memberships (usergroup), groups (group), and distributor statistics with
 * export (statistics). Every action awaits one call on the injected IDistributionAdminAppService
 * and returns its result unchanged, so validation, persistence and paging all happen in that
 * service. Each action carries its own [Authorize] policy. Reads use the base policy of a feature,
 * and writes use its .Create, .Update or .Delete variant.
 * ShopDistributionCommissionAdminController uses the same route prefix, so new templates here must
 * not clash with its commission/page.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Distribution.Dto.Admin;

namespace QuaviNia.XTime.Shop.Distribution
{
    /// <summary>
    /// 分销管理控制器
    /// </summary>
    [RemoteService(Name = ShopRemoteServiceConsts.RemoteServiceName)]
    [Area(ShopRemoteServiceConsts.ModuleName)]
    [Route("api/shop/admin/distribution")]
    public class DistributionAdminController : ShopController
    {

        /// <summary>
        /// The application service is this controller's only collaborator; the controller keeps no
        /// other state.
        /// </summary>
        private readonly IDistributionAdminAppService _distributionAdminAppService;
        /// <summary>
        /// DistributionAdminController
        /// </summary>
        /// <param name="distributionAdminAppService"></param>
        public DistributionAdminController(IDistributionAdminAppService distributionAdminAppService)
        {
            // Stores the service that the dependency-injection container resolves for this
            // controller instance.
            _distributionAdminAppService = distributionAdminAppService;

        }
        /// <summary>
        /// 分页获取用户分组
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionUserGroups")]
        [HttpGet("usergroup-page")]
        public async Task<PagedResultDto<DistributionGroupsUserPageResponseDto>> GetDistributionGroupsUserPageAsync(DistributionGroupsUserPageRequestDto input)
        {
            // This is a GET with no body attribute, so the paging input binds from the query
            // string. The PagedResultDto carries the total count and the current page's items as
            // the service builds them.
            return await _distributionAdminAppService.GetDistributionGroupsUserPageAsync(input);
        }
        /// <summary>
        /// 修改分销员 分组状态
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionUserGroups.Update")]
        [Route("usergroup-status")]
        [HttpPut]
        public virtual async Task<CreateUpdateDistributionGroupsUserResponseDto> UpdateStatusAsync(DistributionGroupsUserUpdateStatusDto input)
        {
            // This action shares the Update policy with the review-status and group edits below.
            // The three PUT actions are told apart only by their route segment: usergroup-status,
            // usergroup-reviewstatus and usergroup.
            return await _distributionAdminAppService.UpdateStatusAsync(input);
        }
        /// <summary>
        /// 修改分销员状态
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionUserGroups.Update")]
        [Route("usergroup-reviewstatus")]
        [HttpPut]
        public virtual async Task<CreateUpdateDistributionGroupsUserResponseDto> UpdateReviewStatusAsync(DistributionGroupsUserUpdateReviewStatusDto input)
        {
            // Routed to PUT .../usergroup-reviewstatus. It returns the same response type as the
            // status change but takes its own request DTO.
            return await _distributionAdminAppService.UpdateReviewStatusAsync(input);
        }
        /// <summary>
        /// 修改分销员分组
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionUserGroups.Update")]
        [Route("usergroup")]
        [HttpPut]
        public virtual async Task<CreateUpdateDistributionGroupsUserResponseDto> UpdateAsync(DistributionGroupsUserUpdateDto input)
        {
            // This PUT and the GET below share the usergroup template and are separated only by
            // HTTP verb.
            return await _distributionAdminAppService.UpdateAsync(input);
        }
        /// <summary>
        /// 获取分销员分组
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionUserGroups")]
        [Route("usergroup")]
        [HttpGet]
        public virtual async Task<DistributionGroupsUserDto> SelectAsync(Guid id)
        {
            // The usergroup template has no {id} placeholder, so id must be sent as a query
            // parameter, e.g. GET .../usergroup?id=<guid>.
            return await _distributionAdminAppService.SelectAsync(id);
        }
        /// <summary>
        /// 分页获取分组
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionGroups")]
        [HttpGet("group-page")]
        public async Task<PagedResultDto<DistributionGroupsPageResponseDto>> GetDistributionGroupsPageAsync(DistributionGroupsPageRequestDto input)
        {
            // This action uses the group-level policy rather than the user-group one, so read
            // access to groups and to memberships can be granted separately.
            return await _distributionAdminAppService.GetDistributionGroupsPageAsync(input);
        }
        /// <summary>
        /// 创建分组
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionGroups.Create")]
        [Route("group")]
        [HttpPost]
        public virtual async Task<CreateUpdateDistributionGroupsResponseDto> CreateAsync(DistributionGroupCreateRequestDto input)
        {
            // Sent as POST .../group with no identifier in the path, unlike the update and delete
            // actions that follow.
            return await _distributionAdminAppService.CreateAsync(input);
        }
        /// <summary>
        /// 修改分组
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionGroups.Update")]
        [HttpPut("group/{groupId}")]
        public async Task UpdateDistributionGroupsAsync(Guid groupId, DistributionGroupsUpdateRequestDto input)
        {
            // groupId comes from the {groupId} route segment and the edited values from input. The
            // action returns a bare Task, so the client receives no DTO.
            await _distributionAdminAppService.UpdateDistributionGroupsAsync(groupId, input);
        }
        /// <summary>
        /// 删除分组
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionGroups.Delete")]
        [HttpDelete("group/{groupId}")]
        public async Task DeleteDistributionGroupsAsync(Guid groupId)
        {
            // Only the route id reaches the service; this action takes no request DTO.
            await _distributionAdminAppService.DeleteDistributionGroupsAsync(groupId);
        }
        /// <summary>
        /// 分页获取分销员统计信息
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionUserStatisticsInfo")]
        [HttpGet("statistics-page")]
        public async Task<PagedResultDto<DistributionUserStatisticsPageResponseDto>> GetDistributionUserStatiticsInfoPageAsync(DistributionUserStatiticsInfoPageRequestDto input)
        {
            // This action uses the same request DTO as the export action below. Any filter added
            // to that DTO therefore affects both the paged list and the exported data.
            return await _distributionAdminAppService.GetDistributionUserStatiticsInfoPageAsync(input);
        }
        /// <summary>
        /// 获取分销员统计信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionUserStatisticsInfo")]
        [Route("statistics")]
        [HttpGet]
        public virtual async Task<DistributionUserStatisticsDto> SelectStatisticsAsync(Guid id)
        {
            // As with SelectAsync above, the statistics template has no placeholder, so id is read
            // from the query string.
            return await _distributionAdminAppService.SelectStatisticsAsync(id);
        }
        /// <summary>
        /// 导出函数
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.DistributionUserStatisticsInfo")]
        [Route("statistics-export")]
        [HttpGet]
        public async Task<IActionResult> DistributionUserStatisticsExportAsync(DistributionUserStatiticsInfoPageRequestDto input)
        {
            // The service returns an IActionResult itself, so it decides the response shape and
            // the controller passes it through untouched. Because this is a GET, the filters
            // travel in the query string.
            return await _distributionAdminAppService.DistributionUserStatisticsExportAsync(input);
        }
    }
}
