/*
 * Declares the marketing activity contracts. The admin interface manages activities and their
 * per-SKU configurations, and the public interface lists activities for a product and shows
 * group-buy goods. A shop-side interface pages extra-buy goods. All three extend ABP's
 * IApplicationService. Admin DTOs come from Dto.Admin, public ones from Dto.Public, and the
 * extra-buy types from Shop.Dto.ShopMarketing.
 */
using QuaviNia.XTime.Shop.Goods.Public.Dto;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using QuaviNia.XTime.Shop.Marketing.Dto.Public;
using QuaviNia.XTime.Shop.Shop.Dto.ShopMarketing;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Marketing
{
    public interface IShopMarketingAdminAppService : IApplicationService
    {
        /// <summary>
        /// Activities and configs each get their own page, detail, add and update methods. A config
        /// ties an activity to one SKU through MarketingId and SkuId.
        /// </summary>
        Task<PagedResultDto<ShopMarketingPageResponseDto>> GetMarketingPageFunctionAsync(ShopMarketingPageRequestDto input);
        Task<ShopMarketingDetailDto> GetMarketingDetailFunctionAsync(Guid id);
        Task<ShopMarketingCreateUpdateResponseDto> AddMarketingFunctionAsync(ShopMarketingCreateDto input);
        Task<ShopMarketingCreateUpdateResponseDto> UpdateMarketingFunctionAsync(Guid id, ShopMarketingUpdateDto input);
        /// <summary>
        /// Status changes carry the new EnableStatus in a request body, apart from the general
        /// update.
        /// </summary>
        Task<ShopMarketingCreateUpdateResponseDto> UpdateMarketingStatusFunctionAsync(Guid id, ShopMarketingStatusUpdateDto input);
        Task<ShopMarketingConfigCreateUpdateResponseDto> AddMarketingConfigFunctionAsync(ShopMarketingConfigCreateDto input);
        Task<ShopMarketingConfigCreateUpdateResponseDto> UpdateMarketingConfigFunctionAsync(Guid id, ShopMarketingConfigUpdateDto input);
        Task<PagedResultDto<ShopMarketingConfigPageResponseDto>> GetMarketingConfigPageFunctionAsync(ShopMarketingConfigPageRequestDto input);
        Task<ShopMarketingConfigDetailDto> GetMarketingConfigDetailFunctionAsync(Guid id);
        /// <summary>
        /// Returns the activity's fields plus its Configs list, so an activity and its SKU settings
        /// come back in one call.
        /// </summary>
        Task<GetMarketingDataResponseDto> GetMarketingDataAsync(Guid id);
        /// <summary>
        /// The request and response types derive from the goods admin SKU page DTOs, so this pages
        /// SKUs with the same filters as the goods admin.
        /// </summary>
        Task<PagedResultDto<MarketingGoodsSkuPageResponseDto>> MarketingGoodsAsync(MarketingGoodsPageRequestDto input);
    }

    public interface IShopMarketingPublicAppService : IApplicationService
    {
        /// <summary>
        /// Filters by GoodsId and returns a plain list, each entry carrying its Configs.
        /// </summary>
        Task<List<GetShopMarketingListResponseDto>> GetShopMarketingListAsync(GetShopMarketingListRequestDto input);
        Task<ShopGoodsBySKUResponseDto> GetShopMarketingGoodsAsync(Guid id);
        Task<PagedResultDto<GetShopMarketingGroupBuyPageResponseDto>> GetShopMarketingGroupBuyPageAsync(GetShopMarketingGroupBuyPageRequestDto input);
        Task<GetShopMarketingGroupBuyResponseDto> GetShopMarketingGroupBuyAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    public interface IShopMarketingAppService : IApplicationService
    {
        /// <summary>
        /// Returns MarketingGoodsDto-shaped rows: a SKU config flattened together with its
        /// activity's name, type and end time.
        /// </summary>
        Task<PagedResultDto<ShopMarketingExtraBuyPageResponseDto>> ObtainShopMarketingExtraBuyPageFunctionAsync(ShopMarketingExtraBuyPageRequestDto input);
    }
}
