/*
 * Gives authenticated app users two endpoints under api/shop/app/distribution: POST usergroup
 * creates a distributor record and GET usergroup reads one back. Both actions simply await
 * IDistributionAppService. DistributionUserCodesController and
 * DistributionUserRelationshipController use the same route prefix.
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
    public class DistributionController :ShopController
    {
        /// <summary>
        /// This is the only dependency, and it is set once in the constructor.
        /// </summary>
        private readonly IDistributionAppService _distributionAppService;

        /// <summary>
        /// DistributionController
        /// </summary>
        /// <param name="distributionAppService"></param>
        public DistributionController(IDistributionAppService distributionAppService)
        {
            _distributionAppService = distributionAppService;         
        }
        /// <summary>
        /// 创建分销员
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.DistributionUserGroups.Create")]
        [Route("usergroup")]
        [HttpPost]
        public virtual async Task<CreateUpdateDistributionGroupsUserResponseDto> CreateAsync(DistributionGroupUserCreateRequestDto input)
        {
            // The POST and GET actions share the usergroup template and are separated by verb. The
            // Create policy must pass before the service runs.
            return await _distributionAppService.CreateAsync(input);
        }
        /// <summary>
        /// 查看个人分销员
        /// </summary>
        /// <returns></returns>
        [Authorize("Shop.DistributionUserGroups")]
        [Route("usergroup")]
        [HttpGet]
        public virtual async Task<DistributionGroupsUserDto> SelectAsync()
        {
            // This action takes no parameters, so the service alone determines which record is
            // returned; the caller cannot choose it.
            return await _distributionAppService.SelectAsync();
        }
    }
}
