/*
 * Public goods shapes, mostly empty subclasses of the admin ones reached through the Admin.Dto
 * prefix.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Goods.Public.Dto;

public class GoodsDetailDto : Admin.Dto.GoodsDetailDto { }
public class GoodSkuPageResponseDto : Admin.Dto.GoodsSkuPageResponseDto { }
public class GoodSkuPageRequestDto : Admin.Dto.GoodsSkuPageRequestDto { }
/// <summary>
/// Empty; the goods id comes as a separate argument.
/// </summary>
public class ShopGoodsDetailRequestDto { }

public class ShopGoodsBySKURequestDto
{
    public List<Guid> SkuIds { get; set; } = [];
}

public class ShopGoodsBySKUResponseDto
{
    public List<GoodsDetailDto> Goods { get; set; }
    /// <summary>
    /// Nullable, so it can be absent alongside the goods list.
    /// </summary>
    public decimal? ActivityPrice { get; set; }
}

public class ShopGoodsSkuReviewsPageRequestDto : PagedAndSortedResultRequestDto
{
    public Guid SkuId { get; set; }
}

/// <summary>
/// Wraps review rows in the standard paged result with a total count.
/// </summary>
public class ShopGoodsSkuReviewsPageResponseDto : PagedResultDto<Shop.Dto.ShopOrderGoodsReviews.ShopOrderGoodsReviewsResponseDto> { }
