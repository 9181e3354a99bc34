/*
 * Handles relationships between distribution users under api/shop/app/distribution. It offers a
 * paged GET of relationships and a POST that creates one. Each action awaits
 * IDistributionUserRelationshipAppService, returns its DTO directly and carries its own
 * [Authorize] policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Distribution.Dto;

namespace QuaviNia.XTime.Shop.Distribution
{
    /// <summary>
    /// 分销用户关系控制器
    /// </summary>
    [RemoteService(Name = ShopRemoteServiceConsts.RemoteServiceName)]
    [Area(ShopRemoteServiceConsts.ModuleName)]
    [Route("api/shop/app/distribution")]

    public class DistributionUserRelationshipController : ShopController
    {
        /// <summary>
        /// This service holds all relationship logic; the controller keeps only this reference.
        /// </summary>
        private readonly IDistributionUserRelationshipAppService _distributionUserRelationshipAppService;

        /// <summary>
        /// DistributionUserRelationshipController
        /// </summary>
        /// <param name="distributionUserRelationshipAppService"></param>
        public DistributionUserRelationshipController(IDistributionUserRelationshipAppService distributionUserRelationshipAppService)
        {
            _distributionUserRelationshipAppService = distributionUserRelationshipAppService;
           
        }
        /// <summary>
        /// 查看上级推分销员
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.DistributionUserRelationship")]
        [Route("user-relationship-page")]
        [HttpGet]
        public virtual async Task<PagedResultDto<DistributionUserRelationshipPageResponseDto>> GetPageAsync(DistributionUserRelationshipPageRequestDto input)
        {
            // Paging and filter values bind from the query string on this GET. The result is a
            // PagedResultDto holding the total count and the page items.
            return await _distributionUserRelationshipAppService.GetPageAsync(input);
        }
        /// <summary>
        /// 创建用户关系
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.DistributionUserRelationship.Create")]
        [Route("user-relationship")]
        [HttpPost]
        public async Task<DistributionUserRelationshipCreateResponseDto> CreateUserRelationshipAsync(CreateUserRelationshipRequestDto input)
        {
            // This action uses the Create sub-policy. A caller allowed to list relationships
            // therefore still needs a separate permission to add one.
            return await _distributionUserRelationshipAppService.CreateUserRelationshipAsync(input);
        }
    }
}
