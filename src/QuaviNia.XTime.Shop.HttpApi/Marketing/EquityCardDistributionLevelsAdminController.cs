/*
 * Exposes admin create, read, update and delete endpoints for equity card distribution levels,
 * each awaiting a single call on the injected levels admin service and returning its DTO. Reads
 * need the EquityCardDistributionLevels policy, and writes need its Create, Update or Delete
 * sub-policy. The prefix /api/shop/admin/equity-card is shared with the distribution admin
 * controller, and the distribution-levels-page and distribution-level segments keep these routes
 * apart from that controller's.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("/api/shop/admin/equity-card")]
    public class EquityCardDistributionLevelsAdminController: ShopController
    {
        private readonly IEquityCardDistributionLevelsAdminAppService _equityCardDistributionLevelsAdminAppService;

        public EquityCardDistributionLevelsAdminController(IEquityCardDistributionLevelsAdminAppService equityCardDistributionLevelsAdminAppService)
        {
            _equityCardDistributionLevelsAdminAppService = equityCardDistributionLevelsAdminAppService;
        }

        /// <summary>
        /// 获取分销分页数据
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionLevels")]
        [HttpGet]
        [Route("distribution-levels-page")]
        public virtual async Task<PagedResultDto<EquityCardDistributionLevelsPageResponseDto>> GetPageAsync(EquityCardDistributionLevelsPageRequestDto input)
        {
            // The paging route uses the plural literal "distribution-levels-page", while
            // single-level routes use "distribution-level/{id}", so the page path can never be
            // read as a level id.
            return await _equityCardDistributionLevelsAdminAppService.GetPageAsync(input);
        }

        /// <summary>
        /// 分销详情
        /// </summary>
        [Authorize("Shop.Admin.EquityCardDistributionLevels")]
        [HttpGet]
        [Route("distribution-level/{id}")]
        public async Task<EquityCardDistributionLevelResponseDto> GetAsync([System.ComponentModel.DataAnnotations.Required]Guid id)
        {
            return await _equityCardDistributionLevelsAdminAppService.GetAsync(id);
        }

        /// <summary>
        /// 新增
        /// </summary>
        [Route("distribution-level")]
        [Authorize("Shop.Admin.EquityCardDistributionLevels.Create")]
        [HttpPost]
        public async Task<EquityCardsDistributionLevelCreateResponseDto> CreateAsync(EquityCardsDistributionLevelCreateRequestDto input)
        {
            return await _equityCardDistributionLevelsAdminAppService.CreateAsync(input);
        }

        /// <summary>
        /// 修改
        /// </summary>
        [Route("distribution-level/{id}")]
        [Authorize("Shop.Admin.EquityCardDistributionLevels.Update")]
        [HttpPut]
        public async Task<EquityCardsDistributionLevelUpdateResponseDto> UpdateAsync(Guid id,
            EquityCardsDistributionLevelUpdateRequestDto input)
        {
            // The level id comes from the route and the new values come from the DTO. Both go to
            // the service as separate arguments, and the response DTO is returned unchanged.
            return await _equityCardDistributionLevelsAdminAppService.UpdateAsync(id, input);
        }

        /// <summary>
        /// 删除
        /// </summary>
        [Route("distribution-level/{id}")]
        [Authorize("Shop.Admin.EquityCardDistributionLevels.Delete")]
        [HttpDelete]
        public async Task<EquityCardsDistributionLevelDeleteResponseDto> DeleteAsync(Guid id)
        {
            // Get, update and delete all bind the same distribution-level/{id} template and are
            // told apart only by the HTTP method.
            return await _equityCardDistributionLevelsAdminAppService.DeleteAsync(id);
        }
    }
}
