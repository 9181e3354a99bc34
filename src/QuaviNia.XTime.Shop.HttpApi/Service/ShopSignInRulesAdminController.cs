/*
 * Lets admins read and save sign-in rules under api/shop/admin/sign-rules, delegating to
 * IShopSignInRulesAdminAppService. Reads are scoped by a site code and need only the class-level
 * Shop.Admin.ShopSignInRules policy. A single POST both creates and updates rules and also needs
 * the Create sub-policy.
 */
using QuaviNia.XTime.Shop.Service.Admin;
using Microsoft.AspNetCore.Mvc;
using System;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Shop.Service.Dto.Admin;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using QuaviNia.XTime.Shop.Web.Sites.Dto.Admin;
using System.ComponentModel.DataAnnotations;

namespace QuaviNia.XTime.Shop.Service
{
    /// <summary>
    ///     签到规则
    /// </summary>
    [Area("shop")]
    [RemoteService(Name = "Shop")]
    [Authorize("Shop.Admin.ShopSignInRules")]
    [Route("api/shop/admin/sign-rules")]
    public class ShopSignInRulesAdminController : ShopController
    {
        private readonly IShopSignInRulesAdminAppService _shopSignInRulesAdminAppService;

        /// <summary>
        ///     带ShopSignInRules参数的构造函数
        /// </summary>
        public ShopSignInRulesAdminController(IShopSignInRulesAdminAppService shopSignInRulesAdminAppService)
        {
            _shopSignInRulesAdminAppService = shopSignInRulesAdminAppService;
        }


        /// <summary>
        ///     获取签到规则
        /// </summary>
        [HttpGet]
        public async Task<List<GetSignInRulesResponseDto>> GetSignInRulesAsync([Required] string siteCode)
        {
            // siteCode carries [Required], so a missing value is recorded as a model-state error.
            // Otherwise the service receives the code exactly as sent.
            return await _shopSignInRulesAdminAppService.GetSignInRulesAsync(siteCode).ConfigureAwait(false);
        }
        

        /// <summary>
        ///     创建或修改签到规则
        /// </summary>
        [HttpPost]
        [Authorize("Shop.Admin.ShopSignInRules.Create")]
        public async Task<SignInRulesResponseDto> SignInRulesAsync(SignInRulesRequestDto input)
        {
            // There is no separate PUT, so create and update both go through this one call. It is
            // therefore guarded by the Create policy, not an Update policy.
            return await _shopSignInRulesAdminAppService.SignInRulesAsync(input).ConfigureAwait(false);
        }
    }
}
