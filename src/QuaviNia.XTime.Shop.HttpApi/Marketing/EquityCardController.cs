/*
 * Serves the app-side equity card endpoints under /api/shop/app/equity-cards, all behind the
 * single Shop.EquityCards policy. Each action awaits one call on the injected application service
 * and returns its result unchanged. The "page-test" and "test" routes call separate service
 * methods alongside the regular paging and lookup.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Marketing.Dto;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("/api/shop/app/equity-cards")]
    public class EquityCardController: ShopController
    {
        private readonly IEquityCardsAppService _equityCardsAppService;

        public EquityCardController(IEquityCardsAppService equityCardsAppService)
        {
            _equityCardsAppService = equityCardsAppService;
        }
        /// <summary>
        /// 获取权益卡分页数据
        /// </summary>
        [Authorize("Shop.EquityCards")]
        [HttpGet]
        [Route("page")]
        public virtual async Task<PagedResultDto<EquityCardsPageResponseDto>> GetPageAsync(EquityCardsPageRequestDto input)
        {
            return await _equityCardsAppService.GetPageFunctionAsync(input);
        }

        [Authorize("Shop.EquityCards")]
        [HttpGet]
        [Route("page-test")]
        public virtual async Task<PagedResultDto<EquityCardsPageResponseDto>> GetPageAsyncTest(EquityCardsPageRequestDto input)
        {
            return await _equityCardsAppService.GetPageFunctionAsyncTest(input);
        }
        /// <summary>
        /// This action has no Route attribute, so it answers GET on the controller's base path
        /// itself, with id, inviter and code taken from the query string. Because id is nullable, a
        /// request may omit it and pass only the two codes.
        /// </summary>
        [Authorize("Shop.EquityCards")]
        [HttpGet]
        public async Task<EquityCardsResponseDto> SelectAsync(Guid? id, string inviter,string code)
        {
            return await _equityCardsAppService.SelectAsync(id, inviter, code);
        }

        [Authorize("Shop.EquityCards")]
        [Route("test")]
        [HttpGet]
        public async Task<EquityCardsResponseDto> SelectAsyncTest([System.ComponentModel.DataAnnotations.Required]Guid id, string inviterCode, string code)
        {
            return await _equityCardsAppService.SelectAsyncTest(id, inviterCode, code);
        }
    }
}
