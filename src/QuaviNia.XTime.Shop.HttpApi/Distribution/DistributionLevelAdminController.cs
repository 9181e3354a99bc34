/*
 * Administers distribution levels under api/shop/admin/distribution-level: paging, create, read by
 * id, update, delete and a status change. Each action is forwarded to
 * IDistributionLevelsAdminAppService. The class-level [Authorize] policy applies to every action,
 * and write actions add a .Create, .Update or .Delete policy on top. ASP.NET Core requires all
 * stacked policies to pass, so a writer needs both the base permission and the specific one, while
 * read actions rely on the class policy alone.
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
    /// 分销级别管理控制器
    /// </summary>
    [RemoteService(Name = ShopRemoteServiceConsts.RemoteServiceName)]
    [Area(ShopRemoteServiceConsts.ModuleName)]
    [Authorize("Shop.Admin.DistributionLevels")]
    [Route("api/shop/admin/distribution-level")]
    public class DistributionLevelAdminController : ShopController
    {
        /// <summary>
        /// The injected service holds all level logic; the controller keeps no state besides this
        /// reference.
        /// </summary>
        private readonly IDistributionLevelsAdminAppService _distributionLevelsAdminAppService;
        /// <summary>
        /// 分销级别管理DistributionLevelAdminController
        /// </summary>
        /// <param name="distributionLevelsAdminAppService"></param>
        public DistributionLevelAdminController(IDistributionLevelsAdminAppService distributionLevelsAdminAppService)
        {
            // Stored for the lifetime of the controller instance, which ASP.NET Core creates per
            // request.
            _distributionLevelsAdminAppService = distributionLevelsAdminAppService;
            
        }
        /// <summary>
        /// 查询所有分销级别分页信息
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpGet("page")]
        public async Task<PagedResultDto<GetDistributionLevelPageResponseDto>> GetDistributionLevelPageAsync(GetDistributionLevelPageRequestDto input)
        {
            // GET page and GET {id} have the same segment depth. The literal page segment takes
            // routing precedence, so .../page never reaches GetDistributionLevelAsync.
            return await _distributionLevelsAdminAppService.GetDistributionLevelPageAsync(input);
        }
        /// <summary>
        /// 创建一个分销级别
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost]
        [Authorize("Shop.Admin.DistributionLevels.Create")]
        public async Task<CreateDistributionLevelResponseDto> CreateDistributionLevelAsync(CreateDistributionLevelRequestDto input)
        {
            // This action has no route template, so it answers POST on the controller's base path.
            return await _distributionLevelsAdminAppService.CreateDistributionLevelAsync(input);
        }
        /// <summary>
        /// 根据ID修改分销级别
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPut("{id}")]
        [Authorize("Shop.Admin.DistributionLevels.Update")]
        public async Task UpdateDistributionLevelAsync(Guid id, UpdateDistributionLevelRequestDto input)
        {
            // id comes from the {id} segment and the new values from input. PUT {id} and PUT
            // status/{id} differ in segment count, so they never collide.
            await _distributionLevelsAdminAppService.UpdateDistributionLevelAsync(id, input);
        }
        /// <summary>
        /// 根据ID删除分销级别
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpDelete("{id}")]
        [Authorize("Shop.Admin.DistributionLevels.Delete")]
        public async Task DeleteDistributionLevelAsync(Guid id)
        {
            // Only the route id is passed to the service.
            await _distributionLevelsAdminAppService.DeleteDistributionLevelAsync(id);
        }
        /// <summary>
        /// 根据ID查询分销级别
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        public async Task<GetDistributionLevelResponseDto> GetDistributionLevelAsync(Guid id)
        {
            // This is a read action, so only the class-level policy guards it.
            return await _distributionLevelsAdminAppService.GetDistributionLevelAsync(id);
        }
        /// <summary>
        /// 根据ID修改分销级别状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPut("status/{id}")]
        [Authorize("Shop.Admin.DistributionLevels.Update")]
        public async Task UpdateDistributionLevelStatusAsync(Guid id, UpdateDistributionLevelStatusRequestDto input)
        {
           // This action takes its own UpdateDistributionLevelStatusRequestDto, separate from the
           // full update DTO, but it is still guarded by the Update policy.
           await _distributionLevelsAdminAppService.UpdateDistributionLevelStatusAsync(id, input);
        }
    }
}
