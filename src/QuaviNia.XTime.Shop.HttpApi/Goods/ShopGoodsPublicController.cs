/*
 * Public goods queries under api/shop/public/goods: SKU paging, goods detail, lookup by SKUs,
 * lookup by SKU code, and SKU review paging. Neither the class nor its actions carry an
 * [Authorize] attribute, so any restriction comes only from the base class or global
 * configuration. Each action awaits one call on IShopGoodsPublicAppService.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Goods.Public.Dto;

namespace QuaviNia.XTime.Shop.Goods
{
    /// <summary>
    /// 商品控制器
    /// </summary>
    [RemoteService(Name = ShopRemoteServiceConsts.RemoteServiceName)]
    [Area(ShopRemoteServiceConsts.ModuleName)]
    [Route("api/shop/public/goods")]
    public class ShopGoodsPublicController : ShopController
    {
        /// <summary>
        /// The field is protected, so a subclass can call the same service.
        /// </summary>
        protected readonly IShopGoodsPublicAppService _shopGoodsPublicAppService;

        /// <summary>
        /// ShopGoodsPublicController
        /// </summary>
        /// <param name="shopGoodsPublicAppService"></param>
        public ShopGoodsPublicController(IShopGoodsPublicAppService shopGoodsPublicAppService)
        {
            _shopGoodsPublicAppService = shopGoodsPublicAppService;
        }
        /// <summary>
        /// 分页获取商品sku
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpGet("sku/page")]
        public async Task<PagedResultDto<GoodSkuPageResponseDto>> GetGoodSkuPageAsync(GoodSkuPageRequestDto input)
        {
            // The literal sku/page outranks sku/{code}, so a request to sku/page reaches this
            // action and never the code lookup.
            return await _shopGoodsPublicAppService.GetGoodSkuPageAsync(input);
        }
        /// <summary>
        /// 获取商城商品详情
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{id}")]
        [HttpGet]
        public async Task<GoodsDetailDto> GetAsync(Guid id, ShopGoodsDetailRequestDto input)
        {
            // id binds from the route, and the extra detail options in input bind from the query
            // string.
            return await _shopGoodsPublicAppService.GetAsync(id, input);
        }
        /// <summary>
        /// 获取商城商品
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("goods-sku")]
        [HttpPost]
        public async Task<ShopGoodsBySKUResponseDto> GetShopGoodsBySKUAsync(ShopGoodsBySKURequestDto input)
        {
            // This is the only POST in this controller. The SKU criteria are sent with the request
            // rather than in the route.
            return await _shopGoodsPublicAppService.GetShopGoodsBySKUAsync(input);
        }
        /// <summary>
        /// 根据商品SkuCode获取Sku信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        [HttpGet("sku/{code}")]
        public virtual async Task<GoodsDetailDto> GetGoodsInfoBySkuCode(string code)
        {
            // code is a string route value, so any single text segment binds to it.
            // sku/reviews/page has three segments and never matches this two-segment template.
            return await _shopGoodsPublicAppService.GetGoodsInfoBySkuCode(code);
        }
        /// <summary>
        /// 根据SkuId获取该商品评论
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpGet("sku/reviews/page")]
        public async Task<ShopGoodsSkuReviewsPageResponseDto> ShopGoodsSkuReviewsPageAsync(ShopGoodsSkuReviewsPageRequestDto input)
        {
            // Despite its name, this action returns ShopGoodsSkuReviewsPageResponseDto itself
            // rather than a PagedResultDto like the other paged actions here.
            return await _shopGoodsPublicAppService.ShopGoodsSkuReviewsPageAsync(input);
        }
    }
}
