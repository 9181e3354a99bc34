/*
 * Exposes the user sign-in API under api/shop/app/sign: sign in, read sign-in info, read a month's
 * sign-in calendar and make up a missed day. Each action delegates to IShopSignInAppService. All
 * actions need the class-level Shop.ShopSignIn policy, and the two POST actions that record
 * sign-ins also need Shop.ShopSignIn.Create. The info action takes no input, so the service
 * decides which user it reports on.
 */
using QuaviNia.XTime.Shop.Service;
using Microsoft.AspNetCore.Mvc;
using System;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.AspNetCore.Authorization;
using System.Collections.Generic;
using QuaviNia.XTime.Shop.Shop.Dto.ShopSignIn;
using QuaviNia.XTime.Shop.Shop;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace QuaviNia.XTime.Shop.Service
{
    /// <summary>
    ///     ShopSignIn
    /// </summary>
    [Area("shop")]
    [RemoteService(Name = "Shop")]
    [Authorize("Shop.ShopSignIn")]
    [Route("api/shop/app/sign")]
    public class ShopSignInController : ShopController
    {
        private readonly IShopSignInAppService _shopSignInAppService;

        /// <summary>
        ///     ShopSignIn
        /// </summary>
        public ShopSignInController(IShopSignInAppService shopSignInAppService)
        {
            _shopSignInAppService = shopSignInAppService;
        }

        /// <summary>
        ///     用户签到
        /// </summary>
        [Authorize("Shop.ShopSignIn.Create")]
        [HttpPost]
        public async Task<List<ShopSignInResponseDto>> ShopSignInAsync(ShopSignInRequestDto input)
        {
            // Signing in returns a list of response DTOs rather than a single one, exactly as the
            // service returns it.
            return await _shopSignInAppService.ShopSignInAsync(input).ConfigureAwait(false);
        }
        /// <summary>
        ///     签到信息
        /// </summary>
        [HttpGet]
        public async Task<GetSignInfoResponseDto> GetSignInfoAsync()
        {
            return await _shopSignInAppService.GetSignInfoAsync().ConfigureAwait(false);
        }

        /// <summary>
        ///     签到日历
        /// </summary>
        [HttpGet("month")]
        public async Task<List<GetMonthSignInResponseDto>> GetMonthSignInAsync(GetMonthSignInRequestDto input)
        {
            // The month to show travels in the request DTO. GET month and the template-less GET
            // are distinct routes.
            return await _shopSignInAppService.GetMonthSignInAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        ///     手动补签
        /// </summary>
        [Authorize("Shop.ShopSignIn.Create")]
        [HttpPost("supplement-sign")]
        public async Task<SupplementSignInResponseDto> SupplementSignInAsync(SupplementSignInRequestDto input)
        {
            // The make-up sign-in sits at supplement-sign, separate from the plain POST, and
            // shares its Create policy.
            return await _shopSignInAppService.SupplementSignInAsync(input).ConfigureAwait(false);
        }
    }
}
