/*
 * Admin goods management: paging, create, update, delete, details, gift paging, status and
 * recommend flags, and SKU paging. Create and update both go through SaveAsync, which validates
 * the input and maps it, SKUs included, before a single SaveChangesAsync. Other single-goods calls
 * load through FindGoodsAsync, which includes the SKUs and throws for an unknown id.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Goods.Admin.Dto;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Goods;

public class ShopGoodsAdminAppService(ShopDbContext db) : ApplicationService, IShopGoodsAdminAppService
{
    public async Task<PagedResultDto<GoodsPageResponseDto>> GetGoodsPageAsync(GoodsPageRequestDto input) =>
        await db.Goods
            .WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name))
            .WhereIf(input.Status.HasValue, x => x.Status == input.Status)
            .OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<ShopGoods, GoodsPageResponseDto>(input);

    public async Task<GoodsCreateUpdateResponseDto> CreateGoodsAsync(GoodsCreateRequestDto input)
    {
        // The Id is set before SaveAsync so its SKU-code check can exclude this goods' own SKUs.
        // The goods is added only after validation, so bad input leaves nothing tracked.
        var goods = new ShopGoods { Id = Guid.NewGuid() };
        await SaveAsync(goods, input);
        db.Goods.Add(goods);
        await db.SaveChangesAsync();
        return goods.Adapt<GoodsCreateUpdateResponseDto>();
    }

    public async Task<GoodsCreateUpdateResponseDto> UpdateGoodsAsync(Guid id, GoodsUpdateRequestDto input)
    {
        // listedOnly is false, so unlisted goods can still be edited.
        var goods = await db.FindGoodsAsync(id);
        await SaveAsync(goods, input);
        await db.SaveChangesAsync();
        return goods.Adapt<GoodsCreateUpdateResponseDto>();
    }

    public async Task<GoodsCreateUpdateResponseDto> DeleteGoodsAsync(Guid id)
    {
        var goods = await db.FindGoodsAsync(id);
        db.Goods.Remove(goods);
        await db.SaveChangesAsync();
        return goods.Adapt<GoodsCreateUpdateResponseDto>();
    }

    public async Task<GoodsDetailDto> GetGoodsAsync(Guid id) => (await db.FindGoodsAsync(id)).Adapt<GoodsDetailDto>();

    public async Task<string> GetGoodsIntroduceAsync(Guid id) => (await db.FindGoodsAsync(id)).Introduce;

    /// <summary>
    /// Only gift goods are listed, with their SKUs included for mapping.
    /// </summary>
    public async Task<PagedResultDto<GoodsGiftPageResponseDto>> GetGoodsGiftPageAsync(GoodsGiftPageRequestDto input) =>
        await db.Goods.Include(x => x.Skus).Where(x => x.IsGift)
            .WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name))
            .OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<ShopGoods, GoodsGiftPageResponseDto>(input);

    public async Task<GoodsCreateUpdateResponseDto> UpdateGoodsStatusAsync(Guid id, GoodsStatusRequestDto input)
    {
        var goods = await db.FindGoodsAsync(id);
        goods.Status = input.Status;
        await db.SaveChangesAsync();
        return goods.Adapt<GoodsCreateUpdateResponseDto>();
    }

    public async Task<GoodsCreateUpdateResponseDto> UpdateIsRecommendGoodsAsync(Guid id, GoodsIsRecommendRequestDto input)
    {
        var goods = await db.FindGoodsAsync(id);
        goods.IsRecommend = input.IsRecommend;
        await db.SaveChangesAsync();
        return goods.Adapt<GoodsCreateUpdateResponseDto>();
    }

    public async Task<PagedResultDto<GoodsSkuPageResponseDto>> GoodsSkuPageAsync(GoodsSkuPageRequestDto input) =>
        await db.GoodsSkus.SkuPage(input).ToPagedResultAsync<ShopGoodsSku, GoodsSkuPageResponseDto>(input);

    /// <summary>Checks the supplier, the SKUs' codes, prices and stocks, then copies the input onto the goods, SKUs kept by id.</summary>
    private async Task SaveAsync(ShopGoods goods, GoodsCreateRequestDto input)
    {
        // Needs a name and at least one SKU.
        if (string.IsNullOrWhiteSpace(input.Name) || input.Skus.Count == 0) throw new UserFriendlyException("商品名称和SKU不能为空");
        if (!await db.Suppliers.AnyAsync(x => x.Id == input.SupplierId)) throw new UserFriendlyException("供应商不存在");
        // A price or stock of 0 is allowed; only negatives are refused.
        if (input.Skus.Any(x => x.Price < 0 || x.Stock < 0)) throw new UserFriendlyException("价格和库存不能为负数");
        var codes = input.Skus.Select(x => x.Code).ToList();
        // Codes must be non-blank, unique within the input and not used by another goods.
        // ["A1","A1"] fails, while "A1" already on this goods' own SKU passes. The in-memory
        // Distinct is case-sensitive.
        if (codes.Any(string.IsNullOrWhiteSpace) || codes.Distinct().Count() != codes.Count
            || await db.GoodsSkus.AnyAsync(x => codes.Contains(x.Code) && x.GoodsId != goods.Id))
            throw new UserFriendlyException("SKU编码已存在");
        var skus = input.Skus.Select(x =>
        {
            // An input SKU whose non-empty Id matches one of this goods' SKUs updates that entity
            // in place; any other gets a new ShopGoodsSku. Writing sku.Id back keeps the mapped Id
            // equal to the entity's.
            var sku = goods.Skus.FirstOrDefault(s => s.Id == x.Id && x.Id != Guid.Empty) ?? new ShopGoodsSku();
            x.Id = sku.Id;
            return x.Adapt(sku);
        }).ToList();
        // Skus is assigned after the goods mapping, so the list built above wins. SKUs missing
        // from the input drop out of the collection.
        input.Adapt(goods);
        goods.Skus = skus;
    }
}
