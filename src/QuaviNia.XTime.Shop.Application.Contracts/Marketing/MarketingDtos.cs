/*
 * Defines the public and shop-side marketing DTOs. Each builds on the admin activity and config
 * DTOs, so public responses carry the same activity and SKU fields as the admin ones. Paged
 * requests add nothing to ABP's PagedAndSortedResultRequestDto.
 */
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopMarketing
{
    public class ShopMarketingExtraBuyPageRequestDto : PagedAndSortedResultRequestDto { }
    /// <summary>
    /// Reuses the public MarketingGoodsDto unchanged, so extra-buy rows have the same fields as
    /// group-buy rows.
    /// </summary>
    public class ShopMarketingExtraBuyPageResponseDto : Marketing.Dto.Public.MarketingGoodsDto { }
}

namespace QuaviNia.XTime.Shop.Marketing.Dto.Public
{
    /// <summary>A configured SKU of a running activity, with its activity.</summary>
    public class MarketingGoodsDto : ShopMarketingConfigDetailDto
    {
        /// <summary>
        /// These flatten the parent activity's name, type and end time onto the inherited config
        /// and SKU fields.
        /// </summary>
        public string MarketingName { get; set; }
        public MarketingType MarketingType { get; set; }
        public DateTime MarketingEndTime { get; set; }
    }

    public class GetShopMarketingListRequestDto
    {
        /// <summary>
        /// A single non-nullable GoodsId, so every request names a product.
        /// </summary>
        public Guid GoodsId { get; set; }
    }

    /// <summary>
    /// Each activity carries its configs, matching the admin GetMarketingDataResponseDto shape.
    /// </summary>
    public class GetShopMarketingListResponseDto : ShopMarketingDetailDto
    {
        public List<ShopMarketingConfigDetailDto> Configs { get; set; }
    }

    public class GetShopMarketingGroupBuyPageRequestDto : PagedAndSortedResultRequestDto { }
    /// <summary>
    /// The group-buy page and single-item responses are both plain MarketingGoodsDto shapes.
    /// </summary>
    public class GetShopMarketingGroupBuyPageResponseDto : MarketingGoodsDto { }
    public class GetShopMarketingGroupBuyResponseDto : MarketingGoodsDto { }
}
