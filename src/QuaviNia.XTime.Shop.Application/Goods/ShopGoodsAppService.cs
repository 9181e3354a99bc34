/*
 * Shopper-facing goods endpoints. Details and the introduction use FindGoodsAsync with listedOnly,
 * so unlisted goods look missing. Collections are per current user and per SKU: adding again
 * refreshes the entry, and paging, deleting and checking all see only the caller's own entries.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Goods;
using QuaviNia.XTime.Shop.Shop.Dto;
using QuaviNia.XTime.Shop.Shop.Dto.ShopGoodsCollect;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.Shop;

public class ShopGoodsAppService(ShopDbContext db) : ApplicationService, IShopGoodsAppService
{
    public async Task<GoodsDetailDto> GetAppGoodsFunctionAsync(Guid goodsId) => (await db.FindGoodsAsync(goodsId, true)).Adapt<GoodsDetailDto>();

    public async Task<string> GetAppGoodsIntroduceFunctionAsync(Guid goodsId) => (await db.FindGoodsAsync(goodsId, true)).Introduce;
}

public class ShopGoodsCollectAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IShopGoodsCollectAppService
{
    public async Task<ShopGoodsCollectResponseDto> ShopGoodsCollectAsync(Guid skuId)
    {
        // The SKU must exist, but its goods' listing status is not checked.
        if (!await db.GoodsSkus.AnyAsync(x => x.Id == skuId)) throw new UserFriendlyException("商品SKU不存在");
        // Collecting the same SKU again reuses the row rather than adding a duplicate.
        var collect = await db.GoodsCollects.FirstOrDefaultAsync(x => x.UserId == currentUser.Id && x.SkuId == skuId);
        if (collect == null)
        {
            collect = new ShopGoodsCollect { Id = Guid.NewGuid(), UserId = currentUser.Id.Value, SkuId = skuId };
            db.GoodsCollects.Add(collect);
        }
        // Resetting CreationTime moves a re-collected SKU to the top of the newest-first page.
        collect.CreationTime = DateTime.Now;
        await db.SaveChangesAsync();
        return collect.Adapt<ShopGoodsCollectResponseDto>();
    }

    /// <summary>
    /// Sku.Goods is included so that mapping can reach the goods.
    /// </summary>
    public async Task<PagedResultDto<ShopGoodsCollectPageResponseDto>> ShopGoodsCollectPageAsync(ShopGoodsCollectPageRequestDto input) =>
        await db.GoodsCollects.Include(x => x.Sku.Goods).Where(x => x.UserId == currentUser.Id)
            .OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<ShopGoodsCollect, ShopGoodsCollectPageResponseDto>(input);

    public async Task<DeleteShopGoodsCollectResponseDto> DeleteShopGoodsCollectAsync(Guid id)
    {
        // Matching on owner as well as id means another user's collection id gives not found.
        var collect = await db.GoodsCollects.FirstOrDefaultAsync(x => x.Id == id && x.UserId == currentUser.Id)
            ?? throw new UserFriendlyException("收藏不存在");
        db.GoodsCollects.Remove(collect);
        await db.SaveChangesAsync();
        return collect.Adapt<DeleteShopGoodsCollectResponseDto>();
    }

    public async Task<CheckShopGoodsCollectResponseDto> CheckShopGoodsCollectAsync(Guid skuId)
    {
        var collect = await db.GoodsCollects.FirstOrDefaultAsync(x => x.UserId == currentUser.Id && x.SkuId == skuId);
        // Id is null when the SKU is not collected.
        return new CheckShopGoodsCollectResponseDto { IsCollect = collect != null, Id = collect?.Id };
    }
}
