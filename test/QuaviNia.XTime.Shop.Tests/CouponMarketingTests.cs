/*
 * Checks coupons and marketing activities through the admin, app and public routes, sharing one
 * ShopFactory across the class's tests. CouponAsync makes a 5-off-30 coupon bound to one SKU, 10
 * in total and 1 per user, starting yesterday and ending days ahead, and SkuAsync makes goods and
 * answers their first SKU. Coupon tests follow claim, usability, use in an order and return on
 * cancel; marketing tests follow group-buy and extra-buy listings while an activity runs and after
 * it ends or is disabled.
 */
namespace QuaviNia.XTime.Shop.Tests;

public class CouponMarketingTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    private readonly HttpClient _alice = factory.As(ShopFactory.Alice);
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    /// <summary>
    /// Status 1 offers the coupon; status 0 creates it disabled.
    /// </summary>
    private async Task<Guid> CouponAsync(Guid skuId, int status = 1, int days = 1) =>
        (await _admin.PostAsJsonAsync("api/shop/admin/coupons", new
        {
            name = "5 off 30", type = 0, threshold = 30m, amount = 5m, skuIds = new[] { skuId }, totalCount = 10, limitPerUser = 1,
            startTime = DateTime.Now.AddDays(-1), endTime = DateTime.Now.AddDays(days), status
        }).Json()).GetProperty("id").GetGuid();

    private async Task<Guid> SkuAsync(string code) => (await factory.CreateGoodsAsync(code, true, code)).GetProperty("skus")[0].GetProperty("id").GetGuid();

    [Fact]
    public async Task Claimed_coupon_lowers_an_order_and_comes_back_on_cancel()
    {
        var sku = await SkuAsync("C-TEA");
        var couponId = await CouponAsync(sku);
        // Before claiming, the SKU's coupon list offers it; with limitPerUser 1 a second claim is
        // refused and the coupon is no longer offered to Alice.
        Assert.Contains((await _alice.GetAsync($"api/shop/app/sku-coupons?skuId={sku}").Json()).EnumerateArray(), x => x.GetProperty("id").GetGuid() == couponId);
        await _alice.PostAsJsonAsync("api/shop/app/user-coupons", new { couponId }).Json();
        await _alice.PostAsJsonAsync("api/shop/app/user-coupons", new { couponId }).Status(HttpStatusCode.Forbidden);
        Assert.DoesNotContain((await _alice.GetAsync($"api/shop/app/sku-coupons?skuId={sku}").Json()).EnumerateArray(), x => x.GetProperty("id").GetGuid() == couponId);
        Assert.Equal(1, (await _admin.GetAsync($"api/shop/admin/coupons/{couponId}").Json()).GetProperty("receivedCount").GetInt32());

        // The SKU costs 10 here, so 2 units total 20, below the threshold of 30, and no coupon is
        // usable; 3 units reach 30 and the coupon takes 5 off.
        Assert.Empty((await _alice.PostAsJsonAsync("api/shop/app/user-coupons/use", new { lines = new[] { new { skuId = sku, quantity = 2 } } }).Json()).EnumerateArray());
        var usable = await _alice.PostAsJsonAsync("api/shop/app/user-coupons/use", new { lines = new[] { new { skuId = sku, quantity = 3 } } }).Json();
        Assert.Equal(5m, usable[0].GetProperty("discount").GetDecimal());
        var userCouponId = usable[0].GetProperty("id").GetGuid();

        var order = await _alice.PostAsJsonAsync("api/shop/app/orders/total-order", new
        {
            receiverName = "A", receiverPhone = "1", address = "x", userCouponId, lines = new[] { new { skuId = sku, quantity = 3 } }
        }).Json();
        // 3 × 10 = 30 less the coupon's 5 gives 25.
        Assert.Equal(25m, order.GetProperty("totalAmount").GetDecimal());
        // State 1 lists the used coupon; cancelling the order with status 4 puts the same coupon
        // back in state 0.
        Assert.Equal(1, (await _alice.GetAsync("api/shop/app/user-coupons?state=1").Json()).GetProperty("totalCount").GetInt32());
        await _alice.PutAsJsonAsync($"api/shop/app/orders/total-order/status/{order.GetProperty("id")}", new { status = 4 }).Json();
        Assert.Equal(userCouponId, (await _alice.GetAsync("api/shop/app/user-coupons?state=0").Json()).GetProperty("items")[0].GetProperty("id").GetGuid());
    }

    [Fact]
    public async Task Disabled_or_ended_coupons_are_not_offered()
    {
        var sku = await SkuAsync("C-RICE");
        var disabled = await CouponAsync(sku, status: 0);
        var ended = await CouponAsync(sku);
        // This update turns the coupon into a 0.8 discount-rate one whose window ended two days
        // ago, so neither it nor the disabled coupon is offered.
        await _admin.PutAsJsonAsync($"api/shop/admin/coupons/{ended}", new { name = "ended", type = 1, discountRate = 0.8m, totalCount = 10, limitPerUser = 1, startTime = DateTime.Now.AddDays(-3), endTime = DateTime.Now.AddDays(-2), status = 1 }).Json();
        Assert.Empty((await _alice.GetAsync($"api/shop/app/sku-coupons?skuId={sku}").Json()).EnumerateArray());
        // A disabled coupon can't be claimed until its status is set to 1.
        await _alice.PostAsJsonAsync("api/shop/app/user-coupons", new { couponId = disabled }).Status(HttpStatusCode.Forbidden);
        await _admin.PutAsJsonAsync($"api/shop/admin/coupons/status/{disabled}", new { status = 1 }).Json();
        await _alice.PostAsJsonAsync("api/shop/app/user-coupons", new { couponId = disabled }).Json();
        // A discount rate of 1.5 is refused.
        await _admin.PostAsJsonAsync("api/shop/admin/coupons", new { name = "bad", type = 1, discountRate = 1.5m, totalCount = 1, limitPerUser = 1, startTime = DateTime.Now, endTime = DateTime.Now.AddDays(1) }).Status(HttpStatusCode.Forbidden);
    }

    [Fact]
    public async Task Running_group_buy_is_listed_publicly()
    {
        var goods = await factory.CreateGoodsAsync("C-OIL", true, "C-OIL");
        var sku = goods.GetProperty("skus")[0].GetProperty("id").GetGuid();
        var marketing = await _admin.PostAsJsonAsync("api/shop/admin/marketing", new { name = "Group oil", type = 0, startTime = DateTime.Now.AddDays(-1), endTime = DateTime.Now.AddDays(1), status = 1 }).Json();
        var marketingId = marketing.GetProperty("id").GetGuid();
        // A group size of 1 is refused and 3 accepted; type 0 here is the group-buy activity.
        await _admin.PostAsJsonAsync("api/shop/admin/marketing/config", new { marketingId, skuId = sku, activityPrice = 8m, stock = 3, groupSize = 1 }).Status(HttpStatusCode.Forbidden);
        var config = await _admin.PostAsJsonAsync("api/shop/admin/marketing/config", new { marketingId, skuId = sku, activityPrice = 8m, stock = 3, groupSize = 3 }).Json();
        // The admin's activity data reports the config's SKU by its goods name, C-OIL.
        Assert.Equal("C-OIL", (await _admin.GetAsync($"api/shop/admin/marketing/data/{marketingId}").Json()).GetProperty("configs")[0].GetProperty("skuGoodsName").GetString());

        var anonymous = factory.As(null);
        // The anonymous list by goods id finds the running activity; JsonElement interpolation
        // gives the bare id text.
        var list = await anonymous.GetAsync($"api/shop/public/marketing/list?goodsId={goods.GetProperty("id")}").Json();
        Assert.Equal(marketingId, list[0].GetProperty("id").GetGuid());
        var groupBuy = await anonymous.GetAsync($"api/shop/public/marketing/group-buy/{config.GetProperty("id")}").Json();
        Assert.Equal(3, groupBuy.GetProperty("groupSize").GetInt32());
        // The public group-buy and goods routes report the config's group size 3 and activity
        // price 8, and the public page lists the SKU.
        Assert.Equal(8m, (await anonymous.GetAsync($"api/shop/public/marketing/marketing-goods/{config.GetProperty("id")}").Json()).GetProperty("activityPrice").GetDecimal());
        Assert.Contains((await anonymous.GetAsync("api/shop/public/marketing/group-buy/page").Json()).GetProperty("items").EnumerateArray(), x => x.GetProperty("skuId").GetGuid() == sku);

        // Moving the window into the past ends the activity: the goods list comes back empty and
        // its group-buy detail is refused.
        await _admin.PutAsJsonAsync($"api/shop/admin/marketing/{marketingId}", new { name = "Group oil", type = 0, startTime = DateTime.Now.AddDays(-2), endTime = DateTime.Now.AddDays(-1), status = 1 }).Json();
        Assert.Empty((await anonymous.GetAsync($"api/shop/public/marketing/list?goodsId={goods.GetProperty("id")}").Json()).EnumerateArray());
        await anonymous.GetAsync($"api/shop/public/marketing/group-buy/{config.GetProperty("id")}").Status(HttpStatusCode.Forbidden);
    }

    [Fact]
    public async Task Extra_buy_page_shows_running_extra_buy_skus()
    {
        var sku = await SkuAsync("C-SALT");
        var marketingId = (await _admin.PostAsJsonAsync("api/shop/admin/marketing", new { name = "Add salt", type = 2, startTime = DateTime.Now.AddDays(-1), endTime = DateTime.Now.AddDays(1), status = 1 }).Json()).GetProperty("id").GetGuid();
        // Type 2 is the extra-buy activity; its config is accepted without a group size.
        await _admin.PostAsJsonAsync("api/shop/admin/marketing/config", new { marketingId, skuId = sku, activityPrice = 1m, stock = 9 }).Json();
        // The extra-buy page is a POST with an empty body; it lists the SKU at 1 while the
        // activity runs and drops it once status 0 disables it.
        var page = await _alice.PostAsJsonAsync("api/shop/app/marketing/extra-buy/page", new { }).Json();
        Assert.Contains(page.GetProperty("items").EnumerateArray(), x => x.GetProperty("skuId").GetGuid() == sku && x.GetProperty("activityPrice").GetDecimal() == 1m);
        await _admin.PutAsJsonAsync($"api/shop/admin/marketing/status/{marketingId}", new { status = 0 }).Json();
        Assert.DoesNotContain((await _alice.PostAsJsonAsync("api/shop/app/marketing/extra-buy/page", new { }).Json()).GetProperty("items").EnumerateArray(), x => x.GetProperty("skuId").GetGuid() == sku);
    }
}
