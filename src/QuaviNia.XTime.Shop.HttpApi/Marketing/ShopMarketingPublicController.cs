/*
 * Read-only endpoints under api/shop/public/marketing that list the marketing for a goods detail,
 * return marketing goods by id, and page and read group-buy entries, each delegating to
 * IShopMarketingPublicAppService. Neither the class nor any action has an Authorize attribute, and
 * the file does not import the authorization namespace. Every action is a GET.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Goods.Public.Dto;
using QuaviNia.XTime.Shop.Marketing.Dto.Public;

namespace QuaviNia.XTime.Shop.Marketing;

/// <summary>
/// 营销公共读取接口
/// </summary>
[RemoteService(Name = "Shop")]
[Area("shop")]
[Route("api/shop/public/marketing")]
public class ShopMarketingPublicController : ShopController
{
    /// <summary>
    /// Declared protected, unlike the private service fields of the sibling controllers, so a
    /// derived controller can call the same service.
    /// </summary>
    protected readonly IShopMarketingPublicAppService _shopMarketingPublicAppService;

    public ShopMarketingPublicController(IShopMarketingPublicAppService shopMarketingPublicAppService)
    {
        this._shopMarketingPublicAppService = shopMarketingPublicAppService;
    }

    /// <summary>
    /// 商品详情的营销列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("list")]
    public async Task<List<GetShopMarketingListResponseDto>> GetShopMarketingListAsync(GetShopMarketingListRequestDto input)
    {
        // Returns a plain List rather than a paged result, so the whole set for the input comes
        // back in one response.
        return await _shopMarketingPublicAppService.GetShopMarketingListAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 营销商品详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet("marketing-goods/{id}")]
    public async Task<ShopGoodsBySKUResponseDto> GetShopMarketingGoodsAsync(Guid id)
    {
        return await _shopMarketingPublicAppService.GetShopMarketingGoodsAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 拼团分页列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("group-buy/page")]
    public async Task<PagedResultDto<GetShopMarketingGroupBuyPageResponseDto>> GetShopMarketingGroupBuyPageAsync(GetShopMarketingGroupBuyPageRequestDto input)
    {
        // group-buy/page is a literal segment and wins over group-buy/{id}.
        return await _shopMarketingPublicAppService.GetShopMarketingGroupBuyPageAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 拼团详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet("group-buy/{id}")]
    public async Task<GetShopMarketingGroupBuyResponseDto> GetShopMarketingGroupBuyAsync(Guid id)
    {
        return await _shopMarketingPublicAppService.GetShopMarketingGroupBuyAsync(id).ConfigureAwait(false);
    }
}
