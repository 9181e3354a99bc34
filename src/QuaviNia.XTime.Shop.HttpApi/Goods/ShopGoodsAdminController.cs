/*
 * Admin goods management under api/shop/admin/goods. It pages goods, gifts and SKUs, reads details
 * and introduction text, creates, updates and deletes goods, and changes the listing and recommend
 * flags. Each action awaits one call on IShopGoodsAdminAppService and returns the result
 * unchanged. The class-level Shop.Admin.ShopGoods policy guards every action, and write actions
 * stack a .Create, .Update or .Delete policy that must also pass.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Goods.Admin.Dto;

namespace QuaviNia.XTime.Shop.Goods
{
    /// <summary>
    /// 商品控制器
    /// </summary>
    [RemoteService(Name = ShopRemoteServiceConsts.RemoteServiceName)]
    [Area(ShopRemoteServiceConsts.ModuleName)]
    [Route("api/shop/admin/goods")]
    [Authorize("Shop.Admin.ShopGoods")]
    public class ShopGoodsAdminController : ShopController
    {
        /// <summary>
        /// The field is protected rather than private, so a derived controller can reuse the same
        /// service instance.
        /// </summary>
        protected readonly IShopGoodsAdminAppService _shopGoodsAdminAppService;

        /// <summary>
        /// ShopGoodsAdminController
        /// </summary>
        /// <param name="shopGoodsAdminAppService"></param>
        public ShopGoodsAdminController(IShopGoodsAdminAppService shopGoodsAdminAppService)
        {
            _shopGoodsAdminAppService = shopGoodsAdminAppService;
        }
        /// <summary>
        /// 分页获取商品
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("page")]
        [HttpGet]
        public async Task<PagedResultDto<GoodsPageResponseDto>> GetGoodsPageAsync(GoodsPageRequestDto input)
        {
            // Literal segments such as page and gift-page outrank the {id} parameter in routing.
            // GET .../page therefore reaches this action rather than GetGoodsAsync.
            return await _shopGoodsAdminAppService.GetGoodsPageAsync(input);
        }
        /// <summary>
        /// 创建商品
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost]
        [Authorize("Shop.Admin.ShopGoods.Create")]
        public async Task<GoodsCreateUpdateResponseDto> CreateGoodsAsync(GoodsCreateRequestDto input)
        {
            // Answers POST on the base route. Create, update, delete and both flag changes all
            // return GoodsCreateUpdateResponseDto, so clients can handle every write result the
            // same way.
            return await _shopGoodsAdminAppService.CreateGoodsAsync(input);
        }
        /// <summary>
        /// 修改商品信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{id}")]
        [HttpPut]
        [Authorize("Shop.Admin.ShopGoods.Update")]
        public async Task<GoodsCreateUpdateResponseDto> UpdateGoodsAsync(Guid id, GoodsUpdateRequestDto input)
        {
            // id comes from the {id} segment. The GET, PUT and DELETE actions on {id} are
            // distinguished only by verb.
            return await _shopGoodsAdminAppService.UpdateGoodsAsync(id, input);
        }
        /// <summary>
        /// 根据Id删除商品信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Route("{id}")]
        [HttpDelete]
        [Authorize("Shop.Admin.ShopGoods.Delete")]
        public async Task<GoodsCreateUpdateResponseDto> DeleteGoodsAsync(Guid id)
        {
            // Unlike the delete actions in the distribution controllers, this one returns the
            // service's response DTO.
            return await _shopGoodsAdminAppService.DeleteGoodsAsync(id);
        }
        /// <summary>
        /// 获取商品详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Route("{id}")]
        [HttpGet]
        public async Task<GoodsDetailDto> GetGoodsAsync(Guid id)
        {
            // This is a read action, so only the class-level policy guards it.
            return await _shopGoodsAdminAppService.GetGoodsAsync(id);
        }
        /// <summary>
        /// 获取商品介绍
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Route("introduce/{id}")]
        [HttpGet]
        public async Task<string> GetGoodsIntroduceAsync(Guid id)
        {
            // The introduction is fetched through its own route, introduce/{id}, and returned as a
            // string rather than inside GoodsDetailDto.
            return await _shopGoodsAdminAppService.GetGoodsIntroduceAsync(id);
        }
        /// <summary>
        /// 赠送商品分页
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("gift-page")]
        [HttpGet]
        public async Task<PagedResultDto<GoodsGiftPageResponseDto>> GetGoodsGiftPageAsync(GoodsGiftPageRequestDto input)
        {
            // gift-page is a literal segment, so it is never mistaken for an {id} value.
            return await _shopGoodsAdminAppService.GetGoodsGiftPageAsync(input);
        }

        /// <summary>
        /// 修改上架状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("status/{id}")]
        [HttpPut]
        [Authorize("Shop.Admin.ShopGoods.Update")]
        public async Task<GoodsCreateUpdateResponseDto> UpdateGoodsStatusAsync(Guid id, GoodsStatusRequestDto input)
        {
            // status/{id} and isrecommend/{id} each change one flag under the Update policy, and
            // each takes its own request DTO.
            return await _shopGoodsAdminAppService.UpdateGoodsStatusAsync(id, input);
        }
        /// <summary>
        /// 修改推荐状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("isrecommend/{id}")]
        [HttpPut]
        [Authorize("Shop.Admin.ShopGoods.Update")]
        public async Task<GoodsCreateUpdateResponseDto> UpdateIsRecommendGoodsAsync(Guid id, GoodsIsRecommendRequestDto input)
        {
            // This action mirrors the status change but uses the isrecommend/{id} route.
            return await _shopGoodsAdminAppService.UpdateIsRecommendGoodsAsync(id, input);
        }

        /// <summary>
        /// 分页获取商品SKU
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpGet("goods-sku/page")]
        public async Task<PagedResultDto<GoodsSkuPageResponseDto>> GoodsSkuPageAsync(GoodsSkuPageRequestDto input)
        {
            // The two-segment template goods-sku/page cannot collide with the single-segment {id}
            // route.
            return await _shopGoodsAdminAppService.GoodsSkuPageAsync(input);
        }
    }
}
