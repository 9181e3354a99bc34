/*
 * Serves a single app endpoint, GET /api/shop/app/equity-card/distribution-user-codes, which takes
 * no input and returns the promotion code DTO from the injected service. Because the request
 * carries no parameters, the service alone decides which code is returned.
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
    public class EquityCardDistributionUserCodesController: ShopController
    {
        private readonly IEquityCardDistributionUserCodesAppService _equityCardDistributionUserCodesAppService;

        public EquityCardDistributionUserCodesController(IEquityCardDistributionUserCodesAppService equityCardDistributionUserCodesAppService)
        {
            _equityCardDistributionUserCodesAppService = equityCardDistributionUserCodesAppService;
        }
        /// <summary>
        /// 获取权益卡推广码
        /// </summary>
        [Authorize("Shop.EquityCardDistributionUserCodes")]
        [HttpGet]
        [Route("distribution-user-codes")]
        public async Task<EquityCardDistributionUserCodesDto> SelectAsync()
        {
            // Any error or empty result from the service is passed back to the client unchanged.
            return await _equityCardDistributionUserCodesAppService.SelectAsync();
        }
    }
}
