/*
 * Serves order-goods reviews under api/shop/app/goods-reviews. It covers creating a review, paging
 * both reviewed goods and goods not yet reviewed, reading one review, and changing an existing
 * one. Each action forwards its input to IShopOrderGoodsReviewsAppService and returns that
 * service's result. The class requires the "Shop.ShopOrderGoodsReviews" policy, creating
 * additionally requires ".Create", and the PUT additionally requires ".Update".
 */
using System;
using System.Threading.Tasks;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrderGoodsReviews;

namespace QuaviNia.XTime.Shop.Order;

[RemoteService(true, Name = "Shop"), Area("shop")]
[Authorize("Shop.ShopOrderGoodsReviews")]
[Route("api/shop/app/goods-reviews")]
public class ShopOrderGoodsReviewsController : ShopController
{
    /// <summary>
    /// Injected through the constructor; this single field is the only dependency that the actions
    /// use.
    /// </summary>
    private readonly IShopOrderGoodsReviewsAppService _shopOrderGoodsReviewsAppService;

    public ShopOrderGoodsReviewsController(IShopOrderGoodsReviewsAppService shopOrderGoodsReviewsAppService)
    {
        _shopOrderGoodsReviewsAppService = shopOrderGoodsReviewsAppService;
    }

    /// <summary>
    /// 创建订单商品评论
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPost]
    [Authorize("Shop.ShopOrderGoodsReviews.Create")]
    public async Task<CreateShopOrderGoodsReviewsResponseDto> CreateShopOrderGoodsReviewsAsync(CreateShopOrderGoodsReviewsRequestDto input)
    {
        // POST on the route root; the created review's response DTO comes straight from the
        // service.
        return await _shopOrderGoodsReviewsAppService.CreateShopOrderGoodsReviewsAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    ///  分页商品已评论
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("order-goods/page")]
    public async Task<PagedResultDto<ShopOrderGoodsReviewsPageResponseDto>> ShopOrderGoodsReviewsPageAsync(ShopOrderGoodsReviewsPageRequestDto input)
    {
        // The order-goods/page literal outranks order-goods/{id}, so paging requests are never
        // taken as a detail lookup.
        return await _shopOrderGoodsReviewsAppService.ShopOrderGoodsReviewsPageAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    ///  已评论-详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet("order-goods/{id}")]
    public async Task<ShopOrderGoodsReviewsResponseDto> GetShopOrderGoodsReviewsAsync(Guid id)
    {
        // Loads one review by the Guid taken from the route.
        return await _shopOrderGoodsReviewsAppService.GetShopOrderGoodsReviewsAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 用户追评
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPut("order-goods/{id}")]
    [Authorize("Shop.ShopOrderGoodsReviews.Update")]
    public async Task<ChangeShopOrderGoodsReviewsResponseDto> ChangeShopOrderGoodsReviewsAsync(Guid id, ChangeShopOrderGoodsReviewsRequestDto input)
    {
        // Uses the same order-goods/{id} path as the detail read and differs from it only by HTTP
        // method; the route id and the body DTO are passed together.
        return await _shopOrderGoodsReviewsAppService.ChangeShopOrderGoodsReviewsAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 分页将要评论
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("not-reviews/page")]
    public async Task<PagedResultDto<ShopOrderGoodsNotReviewsPageResponseDto>> ShopOrderGoodsNotReviewsPageAsync(ShopOrderGoodsNotReviewsPageRequestDto input)
    {
        // The not-reviews/page path sits outside the order-goods prefix, so it cannot collide with
        // the {id} routes above.
        return await _shopOrderGoodsReviewsAppService.ShopOrderGoodsNotReviewsPageAsync(input).ConfigureAwait(false);
    }
}
