/*
 * Exposes admin management of activity micro-pages under api/shop/admin/activity-page: paged list,
 * create, update, delete, detail, publish status change and copy. Each action forwards to the
 * injected admin service and returns its typed response. The class-level
 * Shop.Admin.ShopActivityPage policy covers every route, and writes add Create, Update or Delete.
 * Copying counts as creation and needs the Create policy.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Authorize("Shop.Admin.ShopActivityPage")]
    [Route("api/shop/admin/activity-page")]
    public class ShopActivityPageAdminController(IShopActivityPageAdminAppService shopActivityPageAdminAppService)
        : ShopController
    {
        private readonly IShopActivityPageAdminAppService _shopActivityPageAdminAppService =
            shopActivityPageAdminAppService;

        /// <summary>
        /// 查询微页面分页列表
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpGet("page")]
        public async Task<PagedResultDto<GetShopActivityPageResponseDto>>
            GetShopActivityPageAsync(GetShopActivityPageRequestDto input)
        {
            return await _shopActivityPageAdminAppService.GetShopActivityPageAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        /// 创建活动页面
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost]
        [Authorize("Shop.Admin.ShopActivityPage.Create")]
        public async Task<CreateShopActivityPageResponseDto> CreateShopActivityPageAsync(
            CreateShopActivityPageRequestDto input)
        {
            return await _shopActivityPageAdminAppService.CreateShopActivityPageAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 修改活动页面
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPut("{id}")]
        [Authorize("Shop.Admin.ShopActivityPage.Update")]
        public async Task<UpdateShopActivityPageResponseDto> UpdateShopActivityPageAsync(Guid id,
            UpdateShopActivityPageRequestDto input)
        {
            return await _shopActivityPageAdminAppService.UpdateShopActivityPageAsync(id, input)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 删除活动微页面
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpDelete("{id}")]
        [Authorize("Shop.Admin.ShopActivityPage.Delete")]
        public async Task<DeleteShopActivityPageResponseDto> DeleteShopActivityPageAsync(Guid id)
        {
            return await _shopActivityPageAdminAppService.DeleteShopActivityPageAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        /// 查询微页面信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        public async Task<GetShopActivityPageInfoResponseDto> GetShopActivityPageInfoAsync(Guid id)
        {
            return await _shopActivityPageAdminAppService.GetShopActivityPageInfoAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        /// 修改活动页发布状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPut("status/{id}")]
        [Authorize("Shop.Admin.ShopActivityPage.Update")]
        public async Task<UpdateShopActivityPageStatusResponseDto> UpdateShopActivityPageStatusAsync(Guid id,
            UpdateShopActivityPageStatusRequestDto input)
        {
            return await _shopActivityPageAdminAppService.UpdateShopActivityPageStatusAsync(id, input)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 复制活动页
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost("{id}")]
        [Authorize("Shop.Admin.ShopActivityPage.Create")]
        public async Task<CopyShopActivityPageResponseDto> CopyShopActivityPageAsync(
            Guid id)
        {
            return await _shopActivityPageAdminAppService.CopyShopActivityPageAsync(id)
                .ConfigureAwait(false);
        }
    }
}
