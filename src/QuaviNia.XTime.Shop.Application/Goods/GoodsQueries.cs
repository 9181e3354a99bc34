/*
 * Query helpers shared by the goods services. FindGoodsAsync loads goods with SKUs sorted by code,
 * and raises a user-facing error when the goods is missing or, with listedOnly, unlisted. SkuPage
 * filters SKUs by goods name and code.
 */
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Goods.Admin.Dto;
using Volo.Abp;

namespace QuaviNia.XTime.Shop.Goods;

public static class GoodsQueries
{
    /// <summary>The goods with its SKUs; with <paramref name="listedOnly"/> an unlisted one counts as missing.</summary>
    public static async Task<ShopGoods> FindGoodsAsync(this ShopDbContext db, Guid id, bool listedOnly = false) =>
        await db.Goods.Include(x => x.Skus.OrderBy(s => s.Code)).FirstOrDefaultAsync(x => x.Id == id && (!listedOnly || x.Status == GoodsStatus.Listed))
        ?? throw new UserFriendlyException("商品不存在或已下架");

    /// <summary>
    /// Goods is included for the name filter and mapping. The order is newest goods first, then by
    /// code, and paging is left to the caller.
    /// </summary>
    public static IQueryable<ShopGoodsSku> SkuPage(this IQueryable<ShopGoodsSku> skus, GoodsSkuPageRequestDto input) =>
        skus.Include(x => x.Goods)
            .WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Goods.Name.Contains(input.Name))
            .WhereIf(!string.IsNullOrWhiteSpace(input.Code), x => x.Code.Contains(input.Code))
            .OrderByDescending(x => x.Goods.CreationTime).ThenBy(x => x.Code);
}
