/*
 * Manages goods favourites under api/shop/app/goods-collect. POST adds or updates a favourite for
 * a SKU, GET page lists favourites, DELETE removes one by its id, and GET collect/{SkuId} checks
 * whether a SKU is saved. All four actions await IShopGoodsCollectAppService. The class-level
 * Shop.ShopGoodsCollect policy applies to each, and the add and delete actions also need .Create
 * or .Delete.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto.ShopGoodsCollect;

namespace QuaviNia.XTime.Shop.Goods
{
    /// <summary>
    /// 商品收藏夹
    /// </summary>
    [RemoteService(Name = ShopRemoteServiceConsts.RemoteServiceName)]
    [Area(ShopRemoteServiceConsts.ModuleName)]
    [Route("api/shop/app/goods-collect")]
    [Authorize("Shop.ShopGoodsCollect")]
    public class ShopGoodsCollectController : ShopController
    {
        /// <summary>
        /// This is the only dependency, and it is set once in the constructor.
        /// </summary>
        private readonly IShopGoodsCollectAppService _shopGoodsCollectAppService;

        /// <summary>
        /// ShopGoodsCollectController
        /// </summary>
        /// <param name="shopGoodsCollectAppService"></param>
        public ShopGoodsCollectController(IShopGoodsCollectAppService shopGoodsCollectAppService)
        {
            _shopGoodsCollectAppService = shopGoodsCollectAppService;
        }
        /// <summary>
        /// 添加或者修改商品收藏夹
        /// </summary>
        /// <param name="SkuId"></param>
        /// <returns></returns>
        [HttpPost("{SkuId}")]
        [Authorize("Shop.ShopGoodsCollect.Create")]
        public async Task<ShopGoodsCollectResponseDto> ShopGoodsCollectAsync([Required] Guid SkuId)
        {
            // SkuId binds from the {SkuId} segment, which route matching treats
            // case-insensitively. POST {SkuId} and DELETE {id} have the same shape but take
            // different keys: this one a SKU id, the delete a favourite's id.
            return await _shopGoodsCollectAppService.ShopGoodsCollectAsync(SkuId);
        }
        /// <summary>
        /// 获取商品收藏夹分页
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpGet("page")]
        public async Task<PagedResultDto<ShopGoodsCollectPageResponseDto>> ShopGoodsCollectPageAsync(ShopGoodsCollectPageRequestDto input)
        {
            // The paging DTO binds from the query string, and only the class-level policy applies.
            return await _shopGoodsCollectAppService.ShopGoodsCollectPageAsync(input);
        }
        /// <summary>
        /// 根据Id删除商品收藏夹
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpDelete("{id}")]
        [Authorize("Shop.ShopGoodsCollect.Delete")]
        public async Task<DeleteShopGoodsCollectResponseDto> DeleteShopGoodsCollectAsync(Guid id)
        {
            // The id here identifies a favourite record, not a SKU.
            return await _shopGoodsCollectAppService.DeleteShopGoodsCollectAsync(id);
        }
        /// <summary>
        /// 检查商品sku是否收藏
        /// </summary>
        /// <param name="SkuId"></param>
        /// <returns></returns>
        [HttpGet("collect/{SkuId}")]
        public async Task<CheckShopGoodsCollectResponseDto> CheckShopGoodsCollectAsync(Guid SkuId)
        {
            // This check is keyed by SKU id, and the collect/ prefix keeps it apart from the page
            // route.
            return await _shopGoodsCollectAppService.CheckShopGoodsCollectAsync(SkuId);
        }
    }
}
