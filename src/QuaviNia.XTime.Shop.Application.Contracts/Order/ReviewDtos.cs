/*
 * Shapes for reviews of ordered goods. A create body holds the order-goods id, score and content,
 * and the response adds reviewer, SKU, goods names and a follow-up. A page of ordered goods not
 * yet reviewed extends OrderGoodsDto with its order id.
 */
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopOrderGoodsReviews;

public class CreateShopOrderGoodsReviewsRequestDto
{
    public Guid OrderGoodsId { get; set; }
    /// <summary>
    /// Score is a plain int with no range set at this level.
    /// </summary>
    public int Score { get; set; }
    public string Content { get; set; }
}

public class ShopOrderGoodsReviewsResponseDto : CreateShopOrderGoodsReviewsRequestDto
{
    public Guid Id { get; set; }
    public string UserName { get; set; }
    public Guid SkuId { get; set; }
    public string GoodsName { get; set; }
    public string SpecName { get; set; }
    public string FollowUpContent { get; set; }
    /// <summary>
    /// FollowUpTime is nullable while CreationTime is not, so a review can exist with no follow-up
    /// time.
    /// </summary>
    public DateTime? FollowUpTime { get; set; }
    public DateTime CreationTime { get; set; }
}

public class CreateShopOrderGoodsReviewsResponseDto : ShopOrderGoodsReviewsResponseDto { }
public class ChangeShopOrderGoodsReviewsResponseDto : ShopOrderGoodsReviewsResponseDto { }
public class ShopOrderGoodsReviewsPageResponseDto : ShopOrderGoodsReviewsResponseDto { }
public class ShopOrderGoodsReviewsPageRequestDto : PagedAndSortedResultRequestDto { }
public class ShopOrderGoodsNotReviewsPageRequestDto : PagedAndSortedResultRequestDto { }

public class ShopOrderGoodsNotReviewsPageResponseDto : OrderGoodsDto
{
    public Guid OrderId { get; set; }
}

public class ChangeShopOrderGoodsReviewsRequestDto
{
    /// <summary>
    /// Only the follow-up text is taken; this body carries no id, score or original content.
    /// </summary>
    public string FollowUpContent { get; set; }
}
