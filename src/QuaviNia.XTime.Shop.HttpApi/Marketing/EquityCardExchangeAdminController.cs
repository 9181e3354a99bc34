/*
 * Exposes the admin HTTP API for equity card exchange entries under /api/shop/admin/equity-card:
 * create, update, paged list, detail, delete and export. Each action binds its route and request
 * values, then awaits the matching call on the injected admin app service and returns that result
 * unchanged, so validation and business rules live in the service. Writes need the Create, Update
 * or Delete policy, while reads and export need only the base Shop.Admin.EquityCardExchange
 * policy.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Auditing;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;

namespace QuaviNia.XTime.Shop.Marketing
{
    /// <summary>
    /// RemoteService files the controller under the "Shop" name that ABP uses for API definitions
    /// and client proxies. EquityCardRecordAdminController uses the same base route, so the two are
    /// kept apart only by their exchange and records segments.
    /// </summary>
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("/api/shop/admin/equity-card")]
    public class EquityCardExchangeAdminController(
        IEquityCardExchangeAdminAppService equityCardExchangeAdminAppService)
        : ShopController
    {
        private readonly IEquityCardExchangeAdminAppService _equityCardExchangeAdminAppService =
            equityCardExchangeAdminAppService;

        /// <summary>
        /// 权益卡兑换-创建
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.EquityCardExchange.Create")]
        [Route("exchange")]
        [HttpPost]
        public async Task<EquityCardExchangeCreateUpdateResponseDto> AddEquityCardExchangeAsync(
            EquityCardExchangeCreateDto input)
        {
            // ConfigureAwait(false) has no practical effect under ASP.NET Core, which installs no
            // synchronization context; it appears on every await in these controllers.
            return await _equityCardExchangeAdminAppService.AddEquityCardExchangeFunctionAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 权益卡兑换-更新
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.EquityCardExchange.Update")]
        [Route("exchange/{id}")]
        [HttpPut]
        public async Task<EquityCardExchangeCreateUpdateResponseDto> UpdateEquityCardExchangeAsync(Guid id,
            EquityCardExchangeUpdateDto input)
        {
            // The exchange/{id} template serves PUT, GET and DELETE, and the HTTP verb picks the
            // action; id comes from the path segment and must parse as a Guid.
            return await _equityCardExchangeAdminAppService.UpdateEquityCardExchangeFunctionAsync(id, input)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 获取权益卡兑换-分页
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.EquityCardExchange")]
        [Route("exchange-page")]
        [HttpGet]
        public async Task<PagedResultDto<EquityCardExchangePageResponseDto>> GetEquityCardExchangePageAsync(
            EquityCardExchangePageRequestDto input)
        {
            // PagedResultDto carries the total count alongside the items of one page, so clients
            // can work out the number of pages.
            return await _equityCardExchangeAdminAppService.GetEquityCardExchangePageFunctionAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 获取权益卡兑换详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.EquityCardExchange")]
        [Route("exchange/{id}")]
        [HttpGet]
        public async Task<EquityCardExchangeDto> GetEquityCardExchangeInfoAsync(Guid id)
        {
            return await _equityCardExchangeAdminAppService.GetEquityCardExchangeInfoFunctionAsync(id)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 删除权益卡兑换
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.EquityCardExchange.Delete")]
        [Route("exchange/{id}")]
        [HttpDelete]
        public async Task<EquityCardExchangeCreateUpdateResponseDto> DeleteEquityCardExchangeAsync(Guid id)
        {
            return await _equityCardExchangeAdminAppService.DeleteEquityCardExchangeFunctionAsync(id)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 导出权益卡兑换-分页  
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.EquityCardExchange")]
        [Route("exchange-export")]
        [HttpGet]
        public async Task<IActionResult> EquityCardExchangeExportAsync(EquityCardExchangeExportRequestDto input)
        {
            // Returns the IActionResult that the service builds, so the response format and any
            // file content are decided there; this route uses the read policy rather than a
            // separate export policy.
            return await _equityCardExchangeAdminAppService.EquityCardExchangeExportFunctionAsync(input)
                .ConfigureAwait(false);
        }
    }
}
