/*
 * Exposes the app-side distribution views under /api/shop/app/equity-card: relationship and title
 * pages, ranking detail, peer-level friends, and per-user statistics. Every action requires the
 * same Shop.EquityCardDistributionUserRelationship policy and awaits one method on the injected
 * relationship service. Two GetPageAsync actions and three SelectAsync actions share names;
 * ASP.NET Core tells them apart by their route templates, and C# tells them apart by their
 * parameter types.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Distribution.Dto;
using QuaviNia.XTime.Shop.Marketing.Dto;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("/api/shop/app/equity-card")]
    public class EquityCardDistributionUserRelationshipController : ShopController
    {
        private readonly IEquityCardDistributionUserRelationshipAppService _relationshipAppService;

        public EquityCardDistributionUserRelationshipController(IEquityCardDistributionUserRelationshipAppService relationshipAppService)
        {
            _relationshipAppService = relationshipAppService;
        }

        /// <summary>
        /// 获取我的分销关系信息模块分页数据
        /// </summary>
        [Authorize("Shop.EquityCardDistributionUserRelationship")]
        [Route("distribution-user-relationship-page")]
        [HttpGet]
        public virtual async Task<PagedResultDto<DistributionUserRelationshipPageResponseDto>> GetPageAsync(DistributionUserRelationshipPageRequestDto input)
        {
            // The call resolves to the service overload that takes
            // DistributionUserRelationshipPageRequestDto. The static type of input selects it, so
            // changing a DTO type here changes which service method runs.
            return await _relationshipAppService.GetPageAsync(input);
        }

        /// <summary>
        /// 获取分销简易统计信息
        /// </summary>
        [Authorize("Shop.EquityCardDistributionUserRelationship")]
        [HttpGet]
        [Route("distribution-user-relationship/{id}")]
        public async Task<EquityCardUserStatisticsInfoDto> SelectAsync(Guid id)
        {
            return await _relationshipAppService.SelectAsync(id);
        }

        /// <summary>
        /// 获取我的分销头衔分页数据
        /// </summary>
        [Authorize("Shop.EquityCardDistributionUserRelationship")]
        [Route("distribution-user-statistics-page")]
        [HttpGet]
        public virtual async Task<PagedResultDto<EquityCardUserStatisticsInfoPageResponseDto>> GetPageAsync(EquityCardUserStatisticsInfoPageRequestDto input)
        {
            // This call has the same name as the one above, but the
            // EquityCardUserStatisticsInfoPageRequestDto argument picks the statistics overload of
            // the service.
            return await _relationshipAppService.GetPageAsync(input);
        }

        /// <summary>
        /// 获取我的分销排行榜模块详情
        /// </summary>
        [Authorize("Shop.EquityCardDistributionUserRelationship")]
        [Route("distribution-user-relationship-detail-page")]
        [HttpGet]
        public async Task<PagedResultDto<EquityCardDistributionUserRelationshipDetailPageResponseDto>> SelectAsync(EquityCardDistributionUserRelationshipDetailRequestDto input)
        {
            // Overload resolution on the detail request DTO sends this call to the ranking-detail
            // SelectAsync, and the friend action below relies on its own DTO type in the same way.
            return await _relationshipAppService.SelectAsync(input);
        }

        /// <summary>
        /// 获取分销详情同级界面数据
        /// </summary>
        [Authorize("Shop.EquityCardDistributionUserRelationship")]
        [Route("distribution-user-friend-relationship-page")]
        [HttpGet]
        public async Task<PagedResultDto<EquityCardDistributionUserRelationshipFriendPageResponseDto>> SelectAsync(EquityCardDistributionUserRelationshipFriendRequestDto input)
        {
            return await _relationshipAppService.SelectAsync(input);
        }

        /// <summary>
        /// 获取用户等级详情统计数据-返回详细数据统计
        /// </summary>
        [Authorize("Shop.EquityCardDistributionUserRelationship")]
        [Route("distribution-user-level-detail/{id}")]
        [HttpGet]
        public async Task<EquityCardUserLevelDetailInfoDto> SelectLevelDetailAsync([System.ComponentModel.DataAnnotations.Required(ErrorMessage = "{0}不能为空。")]Guid id)
        {
            // When validation fails, the "{0}" in the Required message is replaced with the
            // parameter's display name.
            return await _relationshipAppService.SelectLevelDetailAsync(id);
        }
    }
}
