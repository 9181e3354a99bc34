/*
 * Goods contracts: admin listing, create, update, delete, detail, introduce text, gift page,
 * status and recommend changes and SKU page; public SKU page, detail by id or SKU code, goods by
 * SKU list and SKU reviews.
 */
using QuaviNia.XTime.Shop.Goods.Admin.Dto;
using QuaviNia.XTime.Shop.Goods.Public.Dto;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using GoodsDetailDto = QuaviNia.XTime.Shop.Goods.Admin.Dto.GoodsDetailDto;
using PublicGoodsDetailDto = QuaviNia.XTime.Shop.Goods.Public.Dto.GoodsDetailDto;

namespace QuaviNia.XTime.Shop.Goods;

public interface IShopGoodsAdminAppService : IApplicationService
{
    Task<PagedResultDto<GoodsPageResponseDto>> GetGoodsPageAsync(GoodsPageRequestDto input);
    Task<GoodsCreateUpdateResponseDto> CreateGoodsAsync(GoodsCreateRequestDto input);
    Task<GoodsCreateUpdateResponseDto> UpdateGoodsAsync(Guid id, GoodsUpdateRequestDto input);
    /// <summary>
    /// Delete returns the goods summary instead of nothing.
    /// </summary>
    Task<GoodsCreateUpdateResponseDto> DeleteGoodsAsync(Guid id);
    Task<GoodsDetailDto> GetGoodsAsync(Guid id);
    Task<string> GetGoodsIntroduceAsync(Guid id);
    Task<PagedResultDto<GoodsGiftPageResponseDto>> GetGoodsGiftPageAsync(GoodsGiftPageRequestDto input);
    Task<GoodsCreateUpdateResponseDto> UpdateGoodsStatusAsync(Guid id, GoodsStatusRequestDto input);
    Task<GoodsCreateUpdateResponseDto> UpdateIsRecommendGoodsAsync(Guid id, GoodsIsRecommendRequestDto input);
    Task<PagedResultDto<GoodsSkuPageResponseDto>> GoodsSkuPageAsync(GoodsSkuPageRequestDto input);
}

public interface IShopGoodsPublicAppService : IApplicationService
{
    Task<PagedResultDto<GoodSkuPageResponseDto>> GetGoodSkuPageAsync(GoodSkuPageRequestDto input);
    /// <summary>
    /// The id argument alone selects the goods; the request type is empty.
    /// </summary>
    Task<PublicGoodsDetailDto> GetAsync(Guid id, ShopGoodsDetailRequestDto input);
    Task<ShopGoodsBySKUResponseDto> GetShopGoodsBySKUAsync(ShopGoodsBySKURequestDto input);
    /// <summary>
    /// Looks up by a raw SKU code string.
    /// </summary>
    Task<PublicGoodsDetailDto> GetGoodsInfoBySkuCode(string code);
    Task<ShopGoodsSkuReviewsPageResponseDto> ShopGoodsSkuReviewsPageAsync(ShopGoodsSkuReviewsPageRequestDto input);
}
