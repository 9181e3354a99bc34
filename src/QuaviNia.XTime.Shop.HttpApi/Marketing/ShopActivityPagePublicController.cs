/*
 * Exposes one public endpoint, GET api/shop/public/activity-page/{id}, which returns activity page
 * details from the public app service; no Authorize attribute is applied to the class or the
 * action.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using QuaviNia.XTime.Shop.Marketing.Dto.Public;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Route("api/shop/public/activity-page")]
    public class ShopActivityPagePublicController(IShopActivityPagePublicAppService shopActivityPagePublicAppService)
        : ShopController
    {
        /// <summary>
        /// The field is protected and the action is virtual, so a derived controller can reuse the
        /// service and override the lookup.
        /// </summary>
        protected readonly IShopActivityPagePublicAppService _shopActivityPagePublicAppService =
            shopActivityPagePublicAppService;

        /// <summary>
        /// 查询微页面详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        public virtual async Task<GetShopActivityPageInfoResponseDto> GetShopActivityPageInfoAsync(Guid id)
        {
            return await _shopActivityPagePublicAppService.GetShopActivityPageInfoAsync(id).ConfigureAwait(false);
        }
    }
}
