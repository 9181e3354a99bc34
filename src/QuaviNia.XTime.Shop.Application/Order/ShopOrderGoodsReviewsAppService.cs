/*
 * Lets a customer review each line of a completed order once and add one follow-up to a review.
 * The NotReviewed query both decides whether a line may be reviewed and lists the lines still
 * waiting, so the two always agree. Once a review row exists for a line, the line drops out of
 * both. Reading a review and adding a follow-up only reach the caller's own reviews.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrderGoodsReviews;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.Shop;

public class ShopOrderGoodsReviewsAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IShopOrderGoodsReviewsAppService
{
    /// <summary>
    /// A line leaves this set as soon as any review points to it, and that is what stops a second
    /// review of the same line.
    /// </summary>
    private IQueryable<ShopOrderGoods> NotReviewed => db.OrderGoods.Where(x => x.Order.UserId == currentUser.Id
        && x.Order.Status == OrderStatus.Completed && !db.OrderGoodsReviews.Any(r => r.OrderGoodsId == x.Id));

    public async Task<CreateShopOrderGoodsReviewsResponseDto> CreateShopOrderGoodsReviewsAsync(CreateShopOrderGoodsReviewsRequestDto input)
    {
        if (input.Score is < 1 or > 5 || string.IsNullOrWhiteSpace(input.Content)) throw new UserFriendlyException("请填写1到5分的评分和评价内容");
        var line = await NotReviewed.FirstOrDefaultAsync(x => x.Id == input.OrderGoodsId) ?? throw new UserFriendlyException("该商品不可评价或已评价");
        // The review is mapped from the line first and then from the input, so the input wins
        // where both carry the same member. Id and the user fields are set afterward so that
        // mapping cannot overwrite them.
        var review = line.Adapt<ShopOrderGoodsReview>();
        input.Adapt(review);
        review.Id = Guid.NewGuid();
        review.UserId = currentUser.Id.Value;
        review.UserName = currentUser.UserName;
        db.OrderGoodsReviews.Add(review);
        await db.SaveChangesAsync();
        return review.Adapt<CreateShopOrderGoodsReviewsResponseDto>();
    }

    public async Task<PagedResultDto<ShopOrderGoodsReviewsPageResponseDto>> ShopOrderGoodsReviewsPageAsync(ShopOrderGoodsReviewsPageRequestDto input) =>
        await db.OrderGoodsReviews.Where(x => x.UserId == currentUser.Id).OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<ShopOrderGoodsReview, ShopOrderGoodsReviewsPageResponseDto>(input);

    public async Task<ShopOrderGoodsReviewsResponseDto> GetShopOrderGoodsReviewsAsync(Guid id) => (await FindAsync(id)).Adapt<ShopOrderGoodsReviewsResponseDto>();

    public async Task<ChangeShopOrderGoodsReviewsResponseDto> ChangeShopOrderGoodsReviewsAsync(Guid id, ChangeShopOrderGoodsReviewsRequestDto input)
    {
        var review = await FindAsync(id);
        // FollowUpTime marks the single follow-up; once it is set, every later call fails.
        if (review.FollowUpTime.HasValue || string.IsNullOrWhiteSpace(input.FollowUpContent)) throw new UserFriendlyException("只能追评一次且内容不能为空");
        review.FollowUpContent = input.FollowUpContent;
        review.FollowUpTime = DateTime.Now;
        await db.SaveChangesAsync();
        return review.Adapt<ChangeShopOrderGoodsReviewsResponseDto>();
    }

    public async Task<PagedResultDto<ShopOrderGoodsNotReviewsPageResponseDto>> ShopOrderGoodsNotReviewsPageAsync(ShopOrderGoodsNotReviewsPageRequestDto input) =>
        await NotReviewed.OrderByDescending(x => x.Order.CreationTime).ToPagedResultAsync<ShopOrderGoods, ShopOrderGoodsNotReviewsPageResponseDto>(input);

    /// <summary>
    /// Only the caller's own reviews are found; an id belonging to someone else looks missing.
    /// </summary>
    private async Task<ShopOrderGoodsReview> FindAsync(Guid id) =>
        await db.OrderGoodsReviews.FirstOrDefaultAsync(x => x.Id == id && x.UserId == currentUser.Id) ?? throw new UserFriendlyException("评价不存在");
}
