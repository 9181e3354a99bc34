/*
 * Exposes a single app-side endpoint, POST /api/shop/app/equity-card/exchange, which hands the
 * request to the exchange app service and returns its response; callers need the
 * Shop.EquityCardExchange policy.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Auditing;
using QuaviNia.XTime.Shop.Marketing.Dto;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("/api/shop/app/equity-card")]
    public class EquityCardExchangeController(IEquityCardExchangeAppService equityCardExchangeAppService)
        : ShopController
    {
        private readonly IEquityCardExchangeAppService _equityCardExchangeAppService = equityCardExchangeAppService;

        /// <summary>
        /// 兑换权益卡
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.EquityCardExchange")]
        [Route("exchange")]
        [HttpPost]
        public async Task<EquityCardExchangeResponseDto>
            EquityCardExchangeAsync(EquityCardExchangeRequestDto input)
        {
            // No checks happen here: the service call alone produces the result, and any exception
            // it throws propagates to the framework's error handling.
            return await _equityCardExchangeAppService.EquityCardExchangeFunctionAsync(input).ConfigureAwait(false);
        }
    }
}
