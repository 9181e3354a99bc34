/*
 * Exposes admin HTTP endpoints that create, update, page, read, delete and change the status of
 * equity cards under /api/shop/admin/equity-cards. Each action is guarded by an authorization
 * policy and passes its input unchanged to the injected admin application service. The controller
 * keeps no state besides that service reference, so every result, validation outcome and exception
 * comes from the service call it awaits.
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
    /// <summary>
    /// Two pairs of actions share this prefix. Because "status" is a literal segment, ASP.NET Core
    /// routing ranks it ahead of the "{id}" template, so a PUT to /status reaches the status action
    /// rather than UpdateAdminAsync. The same ranking sends GET /page to the paging action instead
    /// of SelectAdminAsync.
    /// </summary>
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("/api/shop/admin/equity-cards")]
    public class EquityCardAdminController: ShopController
    {
        private readonly IEquityCardAdminAppService _equityCardsAdminAppService;

        public EquityCardAdminController(IEquityCardAdminAppService equityCardAdminAppService)
        {
            _equityCardsAdminAppService = equityCardAdminAppService;
        }


        /// <summary>
        /// 新增权益卡
        /// </summary>
        [Authorize("Shop.Admin.EquityCards.Create")]
        [HttpPost]
        [Route("")]
        public virtual async Task<EquityCardsCreateResponseDto> CreateAdminAsync(EquityCardsCreateRequestDto input)
        {
            return await _equityCardsAdminAppService.CreateFunctionAdminAsync(input);
        }

        /// <summary>
        /// 修改权益卡
        /// </summary>
        [Authorize("Shop.Admin.EquityCards.Update")]
        [HttpPut]
        [Route("{id}")]
        public virtual async Task<EquityCardsUpdateResponseDto> UpdateAdminAsync(Guid id, EquityCardsUpdateRequestDto input)
        {
            // The card id comes from the route and the changed fields come from the request DTO,
            // and the two are handed to the service as separate arguments.
            return await _equityCardsAdminAppService.UpdateFunctionAdminAsync(id, input);
        }

        /// <summary>
        /// 获取权益卡分页数据
        /// </summary>
        [Authorize("Shop.Admin.EquityCards")]
        [HttpGet]
        [Route("page")]
        public virtual async Task<PagedResultDto<EquityCardsPageResponseDto>> GetPageAdminAsync(EquityCardsPageRequestDto input)
        {
            return await _equityCardsAdminAppService.GetPageFunctionAdminAsync(input);
        }

        /// <summary>
        /// 获取权益卡详情
        /// </summary>
        [Authorize("Shop.Admin.EquityCards")]
        [HttpGet]
        [Route("{id}")]
        public async Task<EquityCardsDto> SelectAdminAsync([System.ComponentModel.DataAnnotations.Required]Guid id)
        {
            return await _equityCardsAdminAppService.SelectFunctionAdminAsync(id);
        }

        /// <summary>
        /// 删除权益卡
        /// </summary>
        [Authorize("Shop.Admin.EquityCards.Delete")]
        [HttpDelete]
        [Route("{equityCardId}")]
        public async Task<EquityCardsDeleteResponseDto> DeleteAdminAsync(Guid equityCardId)
        {
            // The route token is {equityCardId}, so it and this parameter name must change
            // together. If they differ, the parameter is not bound from the path and stays
            // Guid.Empty.
            return await _equityCardsAdminAppService.DeleteFunctionAdminAsync(equityCardId);
        }

        /// <summary>
        /// 修改权益卡状态
        /// </summary>
        [Authorize("Shop.Admin.EquityCards.Update")]
        [HttpPut]
        [Route("status")]
        public virtual async Task<EquityCardsUpdateStatusResponseDto> UpdateEquityCardStatusAdminAsync(EquityCardsUpdateStatusRequestDto input)
        {
            return await _equityCardsAdminAppService.UpdateEquityCardStatusFunctionAdminAsync(input);
        }
    }
}
