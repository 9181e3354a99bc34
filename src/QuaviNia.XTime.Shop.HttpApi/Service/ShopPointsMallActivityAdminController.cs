/*
 * Serves the admin API for points-mall activities under api/shop/admin/points-activity: paged
 * listing, create, update, status change, single fetch and an activity data read. Each action
 * delegates to IShopPointsMallActivityAdminAppService with the bound id and request DTO. The
 * class-level Shop.Admin.ShopPointsMallActivity policy applies to every action. ASP.NET Core
 * combines it with any method-level policy, so create needs both the base and Create policies, and
 * both PUT routes need the base and Update policies. Reads need only the base policy.
 */
using QuaviNia.XTime.Shop.Service.Admin;
using Microsoft.AspNetCore.Mvc;
using System;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.AspNetCore.Authorization;
using System.Threading.Tasks;
using QuaviNia.XTime.Shop.Service.Dto.Admin;
using Microsoft.AspNetCore.Http;

namespace QuaviNia.XTime.Shop.Service
{
    /// <summary>
    ///     后台积分商城活动 控制器
    /// </summary>
    [Area("shop")]
    [RemoteService(Name = "Shop")]
    [Authorize("Shop.Admin.ShopPointsMallActivity")]
    [Route("api/shop/admin/points-activity")]
    public class ShopPointsMallActivityAdminController : ShopController
    {
        /// <summary>
        /// Injected through the constructor and the only dependency; every action forwards to it.
        /// </summary>
        private readonly IShopPointsMallActivityAdminAppService _shopPointsMallActivityAdminAppService;

        /// <summary>
        ///     后台积分商城活动 控制器 API 构造函数
        /// </summary>
        public ShopPointsMallActivityAdminController(
            IShopPointsMallActivityAdminAppService shopPointsMallActivityAdminAppService)
        {
            _shopPointsMallActivityAdminAppService = shopPointsMallActivityAdminAppService;
        }

        /// <summary>
        ///     分页查询积分商城活动列表
        /// </summary>
        [HttpGet("page")]
        public async Task<PagedResultDto<GetShopPointsMallActivityPageResponseDto>>
            GetShopPointsMallActivityPageAsync(GetShopPointsMallActivityPageRequestDto input)
        {
            // Paging and filtering are handled by the service. The controller passes the request
            // DTO through and returns the PagedResultDto as the service produces it.
            return await _shopPointsMallActivityAdminAppService
                .GetShopPointsMallActivityPageAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        ///     创建积分商城活动
        /// </summary>
        [HttpPost]
        [Authorize("Shop.Admin.ShopPointsMallActivity.Create")]
        public async Task<CreateShopPointsMallActivityResponseDto> CreateShopPointsMallActivityAsync(
            CreateShopPointsMallActivityRequestDto input)
        {
            return await _shopPointsMallActivityAdminAppService.CreateShopPointsMallActivityAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        ///     根据id修改积分商城活动
        /// </summary>
        [HttpPut("{id}")]
        [Authorize("Shop.Admin.ShopPointsMallActivity.Update")]
        public async Task<UpdateShopPointsMallActivityResponseDto> UpdateShopPointsMallActivityAsync(
            Guid id, UpdateShopPointsMallActivityRequestDto input)
        {
            // The route id and the request DTO are passed as separate arguments, so the URL
            // segment chooses which activity is changed.
            return await
                _shopPointsMallActivityAdminAppService.UpdateShopPointsMallActivityAsync(id, input)
                    .ConfigureAwait(false);
        }

        /// <summary>
        ///     获取积分商城活动
        /// </summary>
        [HttpGet("{id}")]
        public async Task<GetShopPointsMallActivityResponseDto> GetShopPointsMallActivityAsync(Guid id)
        {
            return await _shopPointsMallActivityAdminAppService.GetShopPointsMallActivityAsync(id)
                .ConfigureAwait(false);
        }

        /// <summary>
        ///     根据id修改积分商城活动状态
        /// </summary>
        [HttpPut("status/{id}")]
        [Authorize("Shop.Admin.ShopPointsMallActivity.Update")]
        public async Task<UpdateShopPointsMallActivityStatusResponseDto> UpdateShopPointsMallActivityStatusAsync(
            Guid id, UpdateShopPointsMallActivityStatusRequestDto input)
        {
            // The status change lives at status/{id}, a two-segment path, so it cannot collide
            // with the general PUT {id}. It still requires the Update policy in addition to the
            // class policy.
            return await
                _shopPointsMallActivityAdminAppService.UpdateShopPointsMallActivityStatusAsync(id, input)
                    .ConfigureAwait(false);
        }

        /// <summary>
        ///     获取所有
        /// </summary>
        [HttpGet("data/{id}")]
        public async Task<GetShopPointsMallActivityDataResponseDto> GetShopPointsMallActivityDataAsync(Guid id)
        {
            // data/{id} has two segments, so requests to it are routed here and not to the GET
            // {id} action above.
            return await _shopPointsMallActivityAdminAppService.GetShopPointsMallActivityDataAsync(id)
                .ConfigureAwait(false);
        }
    }
}
