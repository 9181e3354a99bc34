/*
 * Serves goods details and introduction text to app users under api/shop/app/goods. The
 * Shop.ShopGoods policy guards both actions. Each action passes the route goodsId to an
 * IShopGoodsAppService method whose name differs from the action's own name.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto;

namespace QuaviNia.XTime.Shop.Goods
{
    /// <summary>
    /// 商品控制器
    /// </summary>
    [RemoteService(Name = ShopRemoteServiceConsts.RemoteServiceName)]
    [Area(ShopRemoteServiceConsts.ModuleName)]
    [Route("api/shop/app/goods")]
    [Authorize("Shop.ShopGoods")]
    public class ShopGoodsController : ShopController
    {
        /// <summary>
        /// This is the only dependency, and it is set once in the constructor.
        /// </summary>
        private readonly IShopGoodsAppService _shopGoodsAppService;

        /// <summary>
        /// ShopGoodsController
        /// </summary>
        /// <param name="shopGoodsAppService"></param>
        public ShopGoodsController(IShopGoodsAppService shopGoodsAppService)
        {
            _shopGoodsAppService = shopGoodsAppService;
        }
        /// <summary>
        /// 获取商品
        /// </summary>
        /// <param name="goodsId"></param>
        /// <returns></returns>
        [Route("{goodsId}")]
        [HttpGet]
        public async Task<GoodsDetailDto> GetAppGoodsAsync(Guid goodsId)
        {
            // goodsId comes from the {goodsId} route segment.
            return await _shopGoodsAppService.GetAppGoodsFunctionAsync(goodsId);
        }
        /// <summary>
        /// 获取商品介绍
        /// </summary>
        /// <param name="goodsId"></param>
        /// <returns></returns>
        [Route("introduce/{goodsId}")]
        [HttpGet]
        public async Task<string> GetAppGoodsIntroduceAsync(Guid goodsId)
        {
            // introduce/{goodsId} has two segments, so it never competes with the single-segment
            // detail route.
            return await _shopGoodsAppService.GetAppGoodsIntroduceFunctionAsync(goodsId);
        }
    }
}
