/*
 * Lists commission detail records for admins through GET
 * api/shop/admin/distribution/commission/page and forwards the paging request to
 * IShopDistributionAdminAppService. DistributionAdminController uses the same prefix, and none of
 * its templates (usergroup-page, group-page, statistics-page and the rest) overlap with
 * commission/page.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Distribution.Dto.Admin;

namespace QuaviNia.XTime.Shop.Distribution
{
    /// <summary>
    /// 分销明细佣金控制器
    /// </summary>
    [RemoteService(Name = ShopRemoteServiceConsts.RemoteServiceName)]
    [Area(ShopRemoteServiceConsts.ModuleName)]
    [Route("api/shop/admin/distribution")]
    public class ShopDistributionCommissionAdminController : ShopController
    {
        /// <summary>
        /// This is the only dependency, and it is assigned in the constructor.
        /// </summary>
        private readonly IShopDistributionAdminAppService _shopDistributionAdminAppService;
        /// <summary>
        /// ShopDistributionCommissionAdminController
        /// </summary>
        /// <param name="shopDistributionAdminAppService"></param>
        public ShopDistributionCommissionAdminController(IShopDistributionAdminAppService shopDistributionAdminAppService)
        {
            _shopDistributionAdminAppService = shopDistributionAdminAppService;
           
        }
        /// <summary>
        /// 获取分销明细佣金分页
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.ShopDistributionCommission")]
        [HttpGet("commission/page")]
        public virtual async Task<PagedResultDto<ShopDistributionCommissionPageResponseDto>> GetShopDistributionCommissionPageAsync(ShopDistributionCommissionPageRequestDto input)
        {
            // The action is declared virtual so a derived controller can override it. The request
            // DTO binds from the query string because this is a GET.
            return await _shopDistributionAdminAppService.GetShopDistributionCommissionPageAsync(input);
        }
    }
}
