/*
 * Provides the app-side equity card record API under /api/shop/app/equity-card: latest record,
 * order creation, payment callback, record detail, record update and price calculation. Each
 * action forwards its bound input to the injected record app service and returns the result
 * unchanged. Every action except the payment callback requires a policy. Reads, update and
 * calculation use Shop.EquityCardRecords, and creating an order uses
 * Shop.EquityCardRecords.Create.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using QuaviNia.XTime.Shop.Marketing.Dto;
using QuaviNia.XTime.Shop.Shop.Dto;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("/api/shop/app/equity-card")]
    public class EquityCardRecordsController(IEquityCardRecordsAppService equityCardRecordsAppService)
        : ShopController
    {
        private readonly IEquityCardRecordsAppService _equityCardRecordsAppService = equityCardRecordsAppService;

        /// <summary>
        /// 获取最近参与的记录
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.EquityCardRecords")]
        [Route("records-latest")]
        [HttpGet]
        public virtual async Task<EquityCardRecordsDto> GetLatestEquityCardRecordAsync(
            EquityCardRecordsLatestRequestDto input)
        {
            return await _equityCardRecordsAppService.GetLatestRecordFunctionAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        ///  报名权益卡  创建订单
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.EquityCardRecords.Create")]
        [Route("order")]
        [HttpPost]
        public async Task<OrderPayResponseDto> CreateEquityCardRecordsAsync(EquityCardOrderCreateDto input)
        {
            // Creating a sign-up order returns the OrderPayResponseDto produced by the service
            // rather than a record DTO.
            return await _equityCardRecordsAppService.CreateOrderFunctionAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        ///  支付订单回调
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        [Route("order-pay-callback/{appId}")]
        [HttpPost]
        public async Task<OrderPayCallbackResponseDto> OrderPayCallbackAsync(Guid appId)
        {
            return await _equityCardRecordsAppService.OrderPayCallbackFunctionAsync(appId)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 获取权益卡记录详情(App使用)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Authorize("Shop.EquityCardRecords")]
        [Route("records/{id}")]
        [HttpGet]
        public virtual async Task<EquityCardRecordsDto> GetAppEquityCardRecordAsync(Guid id)
        {
            return await _equityCardRecordsAppService.GetEquityCardRecordFunctionAsync(id)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 修改报名信息(App使用)
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.EquityCardRecords")]
        [Route("records")]
        [HttpPut]
        public async Task<EquityCardRecordsCreateUpdateResponseDto> UpdateEquityCardRecordsAsync(
            EquityCardRecordsUpdateDto input)
        {
            return await _equityCardRecordsAppService.UpdateEquityCardRecordsFunctionAsync(input)
                .ConfigureAwait(false);
        }
        
        /// <summary>
        /// 权益卡价格计算
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.EquityCardRecords")]
        [Route("calculate")]
        [HttpPost]
        public async Task<EquityCardPriceCalculateResponseDto> EquityCardPriceCalculateAsync(
            EquityCardPriceCalculateDto input)
        {
            return await _equityCardRecordsAppService.EquityCardPriceCalculateFunctionAsync(input)
                .ConfigureAwait(false);
        }
    }
}
