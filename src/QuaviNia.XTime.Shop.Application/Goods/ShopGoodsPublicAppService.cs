/*
 * Serves read-only goods queries from ShopDbContext and maps each result to a DTO with Mapster's
 * Adapt. The SKU page and the batch SKU lookup only return goods whose Status is Listed. Lookups
 * by goods id or by SKU code go through FindGoodsAsync. Paged queries use ToPagedResultAsync with
 * the request's paging input.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Goods.Public.Dto;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Goods;

public class ShopGoodsPublicAppService(ShopDbContext db) : ApplicationService, IShopGoodsPublicAppService
{
    /// <summary>
    /// The Listed filter runs before SkuPage applies the request's own filters, so SKUs of goods
    /// that are not listed never reach the page or its total.
    /// </summary>
    public async Task<PagedResultDto<GoodSkuPageResponseDto>> GetGoodSkuPageAsync(GoodSkuPageRequestDto input) =>
        await db.GoodsSkus.Where(x => x.Goods.Status == GoodsStatus.Listed).SkuPage(input)
            .ToPagedResultAsync<ShopGoodsSku, GoodSkuPageResponseDto>(input);

    public async Task<GoodsDetailDto> GetAsync(Guid id, ShopGoodsDetailRequestDto input) =>
        (await db.FindGoodsAsync(id, true)).Adapt<GoodsDetailDto>();

    public async Task<ShopGoodsBySKUResponseDto> GetShopGoodsBySKUAsync(ShopGoodsBySKURequestDto input)
    {
        var goods = await db.Goods.Include(x => x.Skus)
            .Where(x => x.Status == GoodsStatus.Listed && x.Skus.Any(s => input.SkuIds.Contains(s.Id))).ToListAsync();
        // Include loaded every SKU of each goods, so this cuts each list back to the requested
        // ids. For example, goods with SKUs A, B and C asked for with [B] comes back with only B;
        // goods with none of the ids were already excluded by the query.
        goods.ForEach(x => x.Skus = x.Skus.Where(s => input.SkuIds.Contains(s.Id)).ToList());
        return new ShopGoodsBySKUResponseDto { Goods = goods.Adapt<List<GoodsDetailDto>>() };
    }

    public async Task<GoodsDetailDto> GetGoodsInfoBySkuCode(string code)
    {
        // An unknown code throws here, before any goods lookup is made.
        var sku = await db.GoodsSkus.FirstOrDefaultAsync(x => x.Code == code) ?? throw new UserFriendlyException("商品不存在或已下架");
        return (await db.FindGoodsAsync(sku.GoodsId, true)).Adapt<GoodsDetailDto>();
    }

    public async Task<ShopGoodsSkuReviewsPageResponseDto> ShopGoodsSkuReviewsPageAsync(ShopGoodsSkuReviewsPageRequestDto input)
    {
        // Newest reviews come first, and the page is copied into the response's own TotalCount and
        // Items fields.
        var page = await db.OrderGoodsReviews.Where(x => x.SkuId == input.SkuId).OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<ShopOrderGoodsReview, Shop.Dto.ShopOrderGoodsReviews.ShopOrderGoodsReviewsResponseDto>(input);
        return new ShopGoodsSkuReviewsPageResponseDto { TotalCount = page.TotalCount, Items = page.Items };
    }
}
