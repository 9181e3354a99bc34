/*
 * Returns a personal distribution code through GET api/shop/app/distribution/user-codes by
 * delegating to IDistributionUserCodesAppService. Other app distribution controllers use the same
 * prefix, so the user-codes segment must stay unique among them.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp;
using QuaviNia.XTime.Shop.Distribution.Dto;

namespace QuaviNia.XTime.Shop.Distribution
{
    /// <summary>
    /// 分销管理控制器
    /// </summary>
    [RemoteService(Name = ShopRemoteServiceConsts.RemoteServiceName)]
    [Area(ShopRemoteServiceConsts.ModuleName)]
    [Route("api/shop/app/distribution")]
    public class DistributionUserCodesController : ShopController
    {
        /// <summary>
        /// This is the only dependency, and it is set once in the constructor.
        /// </summary>
        private readonly IDistributionUserCodesAppService _distributionUserCodesAppService;

        /// <summary>
        /// DistributionUserCodesController
        /// </summary>
        /// <param name="distributionUserCodesAppService"></param>
        public DistributionUserCodesController(IDistributionUserCodesAppService distributionUserCodesAppService)
        {
            _distributionUserCodesAppService = distributionUserCodesAppService;
        }
        /// <summary>
        /// 获取个人分销码
        /// </summary>
        /// <returns></returns>
        [Authorize("Shop.ShopDistribution")]
        [Route("user-codes")]
        [HttpGet]
        public async Task<DistributionUserCodesDto> SelectAsync()
        {
            // The action takes no input, so the service alone chooses which code is returned. The
            // Shop.ShopDistribution policy must pass before the service is called.
            return await _distributionUserCodesAppService.SelectAsync();
        }
    }
}
