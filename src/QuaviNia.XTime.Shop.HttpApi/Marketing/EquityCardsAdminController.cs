/*
 * Exposes admin CRUD for equity entries under api/shop/admin/equity-cards, with each action
 * forwarding to the injected admin service. The class-level Shop.Admin.EquityCards policy applies
 * to every action. Create, update and delete add their own policy, so a caller needs both to
 * write.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Authorize("Shop.Admin.EquityCards")]
    [Route("api/shop/admin/equity-cards")]
    public class EquityCardsAdminController(IEquityCardsAdminAppService equityCardsAdminAppService)
        : ShopController
    {
        /// <summary>
        /// Protected rather than private, so a derived controller can call the same service.
        /// </summary>
        protected readonly IEquityCardsAdminAppService _equityCardsAdminAppService = equityCardsAdminAppService;

        /// <summary>
        /// 获取权益卡分页列表
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpGet("equity-page")]
        public async Task<PagedResultDto<GetEquityListResponseDto>> GetEquityPageAsync(GetEquityListRequestDto input)
        {
            return await _equityCardsAdminAppService.GetEquityPageAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        /// 创建权益
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost("equity")]
        [Authorize("Shop.Admin.EquityCards.Create")]
        public async Task CreateEquityAsync(CreateEquityRequestDto input)
        {
            await _equityCardsAdminAppService.CreateEquityAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        ///  权益更新
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPut("equity/{id}")]
        [Authorize("Shop.Admin.EquityCards.Update")]
        public async Task UpdateEquityAsync(Guid id, UpdateEquityRequestDto input)
        {
            await _equityCardsAdminAppService.UpdateEquityAsync(id, input).ConfigureAwait(false);
        }

        /// <summary>
        /// 删除权益
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpDelete("equity/{id}")]
        [Authorize("Shop.Admin.EquityCards.Delete")]
        public async Task<DeleteEquityResponseDto> DeleteEquityAsync(Guid id)
        {
            return await _equityCardsAdminAppService.DeleteEquityAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        /// 查询单个权益详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("equity/{id}")]
        public async Task<GetEquityResponseDto> GetEquityAsync(Guid id)
        {
            return await _equityCardsAdminAppService.GetEquityAsync(id).ConfigureAwait(false);
        }
    }
}
