/*
 * Offers the app-side points-mall read API under api/shop/app/points-mall. It forwards a paged
 * goods listing and a single goods lookup to IShopPointsMallAppService. Both actions run under the
 * class-level Shop.PointsMall policy and add no policy of their own.
 */
using QuaviNia.XTime.Shop.Shop;
using Microsoft.AspNetCore.Mvc;
using System;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Shop.Shop.Dto.PointsMall;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using QuaviNia.XTime.Shop.Goods.Product.Dto.UserAddress;

namespace QuaviNia.XTime.Shop.Service
{
    /// <summary>
    ///     积分商城
    /// </summary>
    [Area("shop")]
    [RemoteService(Name = "Shop")]
    [Authorize("Shop.PointsMall")]
    [Route("api/shop/app/points-mall")]
    public class ShopPointsMallController : ShopController
    {
        private readonly IShopPointsMallAppService _shopPointsMallAppService;

        /// <summary>
        ///     积分商城
        /// </summary>
        public ShopPointsMallController(IShopPointsMallAppService shopPointsMallAppService)
        {
            _shopPointsMallAppService = shopPointsMallAppService;
        }

        /// <summary>
        ///     获取积分商品商品分页信息
        /// </summary>
        [HttpGet("page")]
        public async Task<PagedResultDto<GetPointsMallGoodsPageResponseDto>> GetPointsMallGoodsPageAsync(
            GetPointsMallGoodsPageRequestDto input)
        {
            // The result is returned as the service builds it; this controller adds no filtering
            // or mapping.
            return await _shopPointsMallAppService.GetPointsMallGoodsPageAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        ///     获取商城积分商品
        /// </summary>
        [HttpGet]
        public virtual async Task<GetPointsMallGoodsResponseDto> GetPointsMallGoodsAsync(
            GetPointsMallGoodsRequestDto input)
        {
            // Unlike the paged action, this one is virtual, so a derived controller can override
            // the lookup. The goods to fetch are described by a request DTO, not a route id.
            return await _shopPointsMallAppService.GetPointsMallGoodsAsync(input).ConfigureAwait(false);
        }
    }
}
