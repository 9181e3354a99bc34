/*
 * Serves the admin API for equity card sign-up records under /api/shop/admin/equity-card: paged
 * list, detail, update and two exports. Every action forwards to the injected admin record service
 * and returns its result. The list route and one detail route carry the Desensitization attribute,
 * which names AdditionalInformation and a list of field entries. A second detail route calls the
 * same service method without that attribute, so the two detail responses differ only by what the
 * attribute does. Only the update route needs the extra Update policy.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Auditing;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.ComponentModel;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("/api/shop/admin/equity-card")]
    public class EquityCardRecordAdminController(IEquityCardRecordAdminAppService equityCardRecordAdminAppService)
        : ShopController
    {
        private readonly IEquityCardRecordAdminAppService _equityCardRecordAdminAppService =
            equityCardRecordAdminAppService;

        /// <summary>
        /// 获取权益卡报名记录-分页（后台使用）
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Desensitization("AdditionalInformation", new[] { "mobile", "cardNum,6,9", "babyCard,6,9" })]
        [Authorize("Shop.Admin.EquityCardRecords")]
        [Route("records-page")]
        [HttpGet]
        public virtual async Task<PagedResultDto<EquityCardRecordsPageResponseDto>> GetPageAdminAsync(
            EquityCardRecordsPageRequestDto input)
        {
            return await _equityCardRecordAdminAppService.GetPageFunctionAdminAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 获取权益卡报名详情-脱敏（后台使用）
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Desensitization("AdditionalInformation", new[] { "mobile", "cardNum,6,9", "babyCard,6,9" })]
        [Authorize("Shop.Admin.EquityCardRecords")]
        [Route("records/{id}")]
        [HttpGet]
        public virtual async Task<EquityCardRecordsDto> GetEquityCardRecordAsync(Guid id)
        {
            return await _equityCardRecordAdminAppService.GetEquityCardRecordFunctionAsync(id)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 修改报名信息
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.EquityCardRecords.Update")]
        [Route("records")]
        [HttpPut]
        public async Task<EquityCardRecordsCreateUpdateResponseDto> UpdateAdminEquityCardRecordsAsync(
            EquityCardRecordsUpdateDto input)
        {
            return await _equityCardRecordAdminAppService.UpdateAdminEquityCardRecordsFunctionAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 获取权益卡报名详情-原生（后台使用）
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.EquityCardRecords")]
        [Route("records-original/{id}")]
        [HttpGet]
        public virtual async Task<EquityCardRecordsDto> GetEquityCardRecordOriginalAsync(Guid id)
        {
            return await _equityCardRecordAdminAppService.GetEquityCardRecordFunctionAsync(id)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 导出权益卡报名信息（后台使用）
        /// </summary>
        /// <returns></returns>
        [Authorize("Shop.Admin.EquityCardRecords")]
        [Route("records-export")]
        [HttpGet]
        public async Task<IActionResult> EquityCardRecordExportAsync(EquityCardRecordsPageRequestDto input)
        {
            // Both exports take the same request type as the paged list and return the
            // IActionResult built by the service, so their filters match the page query and the
            // file format is chosen in the service.
            return await _equityCardRecordAdminAppService.EquityCardRecordExportFunctionAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 导出权益卡报名信息（EXCEL格式，用于成功订单导出）
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.EquityCardRecords")]
        [Route("records-list-export")]
        [HttpGet]
        public async Task<IActionResult> EquityCardRecordListExportAsync(EquityCardRecordsPageRequestDto input)
        {
            return await _equityCardRecordAdminAppService.EquityCardRecordExportListFunctionAsync(input)
                .ConfigureAwait(false);
        }
    }
}
