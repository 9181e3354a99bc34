/*
 * Admin goods shapes: a summary, a detail that adds SKUs, create and update payloads that also
 * carry Introduce, and paged filters for goods, gifts and SKUs.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Goods.Admin.Dto;

/// <summary>
/// One SKU row, used both in goods details and inside create and update payloads, so its Id also
/// travels on writes.
/// </summary>
public class GoodsSkuDto
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public string SpecName { get; set; }
    public decimal Price { get; set; }
    public int Stock { get; set; }
}

/// <summary>
/// Introduce is not among these fields; the admin contract reads it through a separate
/// GetGoodsIntroduceAsync call.
/// </summary>
public class GoodsDto
{
    public Guid Id { get; set; }
    public Guid SupplierId { get; set; }
    public string Name { get; set; }
    public GoodsStatus Status { get; set; }
    public bool IsRecommend { get; set; }
    public bool IsGift { get; set; }
    public DateTime CreationTime { get; set; }
}

public class GoodsDetailDto : GoodsDto
{
    public List<GoodsSkuDto> Skus { get; set; }
}

public class GoodsCreateRequestDto
{
    public Guid SupplierId { get; set; }
    public string Name { get; set; }
    public string Introduce { get; set; }
    public GoodsStatus Status { get; set; }
    public bool IsRecommend { get; set; }
    public bool IsGift { get; set; }
    /// <summary>
    /// Starts empty so an omitted Skus binds as an empty list.
    /// </summary>
    public List<GoodsSkuDto> Skus { get; set; } = [];
}

public class GoodsUpdateRequestDto : GoodsCreateRequestDto { }
public class GoodsCreateUpdateResponseDto : GoodsDto { }
public class GoodsPageResponseDto : GoodsDto { }
/// <summary>
/// Gift rows use the detail type, so each carries its SKU list.
/// </summary>
public class GoodsGiftPageResponseDto : GoodsDetailDto { }

public class GoodsPageRequestDto : PagedAndSortedResultRequestDto
{
    public string Name { get; set; }
    public GoodsStatus? Status { get; set; }
}

public class GoodsGiftPageRequestDto : PagedAndSortedResultRequestDto
{
    public string Name { get; set; }
}

public class GoodsStatusRequestDto
{
    public GoodsStatus Status { get; set; }
}

public class GoodsIsRecommendRequestDto
{
    public bool IsRecommend { get; set; }
}

public class GoodsSkuPageRequestDto : PagedAndSortedResultRequestDto
{
    public string Name { get; set; }
    public string Code { get; set; }
}

/// <summary>
/// Adds GoodsId and GoodsName so a SKU row can be traced to its goods.
/// </summary>
public class GoodsSkuPageResponseDto : GoodsSkuDto
{
    public Guid GoodsId { get; set; }
    public string GoodsName { get; set; }
}
