/*
 * Defines the admin DTOs for marketing activities and their per-SKU configurations as inheritance
 * chains. Create and update carry the same fields, and detail adds identity. Page and
 * create/update responses are the detail shape renamed. Page requests extend ABP's
 * PagedAndSortedResultRequestDto, so they carry paging and sorting on top of their filters.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Marketing.Dto.Admin;

/// <summary>
/// The shared field set for activities; update, detail, page and response DTOs all inherit it.
/// </summary>
public class ShopMarketingCreateDto
{
    public string Name { get; set; }
    public MarketingType Type { get; set; }
    /// <summary>
    /// No validation attributes are declared on these fields, so nothing in the DTO requires
    /// StartTime to come before EndTime.
    /// </summary>
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public EnableStatus Status { get; set; }
}

public class ShopMarketingUpdateDto : ShopMarketingCreateDto { }

/// <summary>
/// Adds Id and CreationTime. The two empty subclasses below give the page and create/update
/// responses this exact shape.
/// </summary>
public class ShopMarketingDetailDto : ShopMarketingCreateDto
{
    public Guid Id { get; set; }
    public DateTime CreationTime { get; set; }
}

public class ShopMarketingPageResponseDto : ShopMarketingDetailDto { }
public class ShopMarketingCreateUpdateResponseDto : ShopMarketingDetailDto { }

public class ShopMarketingPageRequestDto : PagedAndSortedResultRequestDto
{
    /// <summary>
    /// Filters next to the inherited paging and sorting. A nullable Type lets a request leave the
    /// type filter unset.
    /// </summary>
    public string Name { get; set; }
    public MarketingType? Type { get; set; }
}

public class ShopMarketingStatusUpdateDto
{
    public EnableStatus Status { get; set; }
}

/// <summary>
/// One config row binds one SKU to one activity, with its own price, stock, per-user limit and
/// group size.
/// </summary>
public class ShopMarketingConfigCreateDto
{
    public Guid MarketingId { get; set; }
    public Guid SkuId { get; set; }
    public decimal ActivityPrice { get; set; }
    public int Stock { get; set; }
    public int LimitCount { get; set; }
    public int GroupSize { get; set; }
}

public class ShopMarketingConfigUpdateDto : ShopMarketingConfigCreateDto { }

/// <summary>
/// Adds the config's Id and a copy of the SKU's code, spec name, base price and parent goods, so a
/// reader need not look up the SKU.
/// </summary>
public class ShopMarketingConfigDetailDto : ShopMarketingConfigCreateDto
{
    public Guid Id { get; set; }
    public string SkuCode { get; set; }
    public string SkuSpecName { get; set; }
    public decimal SkuPrice { get; set; }
    public Guid SkuGoodsId { get; set; }
    public string SkuGoodsName { get; set; }
}

public class ShopMarketingConfigPageResponseDto : ShopMarketingConfigDetailDto { }
public class ShopMarketingConfigCreateUpdateResponseDto : ShopMarketingConfigDetailDto { }

public class ShopMarketingConfigPageRequestDto : PagedAndSortedResultRequestDto
{
    /// <summary>
    /// Nullable, so a request can leave the activity filter unset.
    /// </summary>
    public Guid? MarketingId { get; set; }
}

/// <summary>
/// Inherits all activity fields and adds its configs, which is what GetMarketingDataAsync returns.
/// </summary>
public class GetMarketingDataResponseDto : ShopMarketingDetailDto
{
    public List<ShopMarketingConfigDetailDto> Configs { get; set; }
}

/// <summary>
/// These reuse the goods admin SKU page types unchanged, so their fields and filters follow those
/// types.
/// </summary>
public class MarketingGoodsPageRequestDto : Goods.Admin.Dto.GoodsSkuPageRequestDto { }
public class MarketingGoodsSkuPageResponseDto : Goods.Admin.Dto.GoodsSkuPageResponseDto { }
