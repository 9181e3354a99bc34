/*
 * Drives the points features over HTTP: daily sign-in paid by admin per-day rules, back-dated
 * supplement sign-ins that extend the streak, and a points mall fed by admin points activities.
 * Both tests share one ShopFactory, so its database persists across them.
 */
namespace QuaviNia.XTime.Shop.Tests;

public class PointsTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    private readonly HttpClient _alice = factory.As(ShopFactory.Alice);
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    [Fact]
    public async Task Sign_in_once_a_day_and_supplement_a_missed_day_for_the_streak()
    {
        // Reading the rules without a siteCode is answered with 400, so every later call names the
        // site.
        await _admin.GetAsync("api/shop/admin/sign-rules").Status(HttpStatusCode.BadRequest);
        await _admin.PostAsJsonAsync("api/shop/admin/sign-rules", new { siteCode = "web", rules = new[] { new { day = 1, points = 5 }, new { day = 2, points = 10 } } }).Json();
        Assert.Equal(2, (await _admin.GetAsync("api/shop/admin/sign-rules?siteCode=web").Json()).GetArrayLength());

        // The first sign-in of the day is a day-1 streak, so its first credit entry carries the
        // day-1 rule's 5 points.
        var credit = await _alice.PostAsJsonAsync("api/shop/app/sign", new { siteCode = "web" }).Json();
        Assert.Equal(5, credit[0].GetProperty("points").GetInt32());
        // A second sign-in, a supplement for tomorrow, and a supplement for today, which is
        // already signed, are each refused with 403.
        await _alice.PostAsJsonAsync("api/shop/app/sign", new { siteCode = "web" }).Status(HttpStatusCode.Forbidden);
        await _alice.PostAsJsonAsync("api/shop/app/sign/supplement-sign", new { siteCode = "web", date = DateTime.Today.AddDays(1) }).Status(HttpStatusCode.Forbidden);
        await _alice.PostAsJsonAsync("api/shop/app/sign/supplement-sign", new { siteCode = "web", date = DateTime.Today }).Status(HttpStatusCode.Forbidden);

        var info = await _alice.GetAsync("api/shop/app/sign").Json();
        Assert.Equal((1, 5, true), (info.GetProperty("streak").GetInt32(), info.GetProperty("points").GetInt32(), info.GetProperty("signedToday").GetBoolean()));
        // On the 1st, yesterday falls in the previous month, so the supplement and the month count
        // of 2 below only hold from the 2nd on.
        if (DateTime.Today.Day == 1) return;
        await _alice.PostAsJsonAsync("api/shop/app/sign/supplement-sign", new { siteCode = "web", date = DateTime.Today.AddDays(-1) }).Json();
        Assert.Equal(2, (await _alice.GetAsync("api/shop/app/sign").Json()).GetProperty("streak").GetInt32());
        Assert.Equal(2, (await _alice.GetAsync($"api/shop/app/sign/month?year={DateTime.Today.Year}&month={DateTime.Today.Month}").Json()).GetArrayLength());
    }

    [Fact]
    public async Task Points_mall_offers_skus_of_running_enabled_activities()
    {
        var sku = (await factory.CreateGoodsAsync("P-CUP", true, "P-CUP")).GetProperty("skus")[0].GetProperty("id").GetGuid();
        var activity = await _admin.PostAsJsonAsync("api/shop/admin/points-activity", new { name = "Cups", startTime = DateTime.Now.AddDays(-1), endTime = DateTime.Now.AddDays(1), status = 1, skus = new[] { new { skuId = sku, points = 50, stock = 3 } } }).Json();
        var id = activity.GetProperty("id").GetGuid();
        Assert.Equal("P-CUP", (await _admin.GetAsync($"api/shop/admin/points-activity/data/{id}").Json()).GetProperty("skus")[0].GetProperty("skuGoodsName").GetString());

        var page = await _alice.GetAsync("api/shop/app/points-mall/page").Json();
        // Single fails the test unless exactly one page item is for this SKU.
        var offer = page.GetProperty("items").EnumerateArray().Single(x => x.GetProperty("skuId").GetGuid() == sku);
        Assert.Equal(50, (await _alice.GetAsync($"api/shop/app/points-mall?id={offer.GetProperty("id")}").Json()).GetProperty("points").GetInt32());
        // Setting status 0 disables the activity; the same offer id is then refused with 403.
        await _admin.PutAsJsonAsync($"api/shop/admin/points-activity/status/{id}", new { status = 0 }).Json();
        await _alice.GetAsync($"api/shop/app/points-mall?id={offer.GetProperty("id")}").Status(HttpStatusCode.Forbidden);
    }
}
