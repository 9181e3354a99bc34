/*
 * Covers two external integrations through the shop's routes. BaoFu account opening reports opened
 * only after the BaoFuStandIn service has opened the account and a register callback has been
 * posted. For LinkedMall, addresses, categories, items and prices come from the mall side, and the
 * mall's anonymous callbacks drive order status, logistics, the bill line and SKU prices. In each
 * case the external state is changed first and the callback route posted after it.
 */
using Microsoft.Extensions.DependencyInjection;
using QuaviNia.BaoFu.Payment;

namespace QuaviNia.XTime.Shop.Tests;

public class ExternalTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    private const string Mall = "api/shop/app/linked-mall/", MallAdmin = "api/shop/admin/linked-mall/";
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    [Fact]
    public async Task BaoFu_account_opens_only_when_BaoFu_says_so()
    {
        // Opening answers with a registerId. A callback posted before BaoFuStandIn.Open leaves
        // opened false.
        var account = await _admin.PostAsJsonAsync("api/shop/admin/bf-account/open", new { merchantName = "Shop A", phone = "1" }).Json();
        var registerId = account.GetProperty("registerId").GetGuid();
        await factory.As(null).PostAsync($"api/shop/admin/bf-account/register-call-back/{registerId}", null).Json();
        Assert.False((await _admin.GetAsync($"api/shop/admin/bf-account/open/{registerId}").Json()).GetProperty("opened").GetBoolean());

        // Only after Open does the next callback leave the account opened.
        factory.Services.GetRequiredService<BaoFuStandIn>().Open(registerId);
        await factory.As(null).PostAsync($"api/shop/admin/bf-account/register-call-back/{registerId}", null).Json();
        // Details can be modified after opening. The page filter name=Shop still finds the renamed
        // Shop B, and it is opened.
        await _admin.PutAsJsonAsync("api/shop/admin/bf-account/modify", new { registerId, merchantName = "Shop B", phone = "2" }).Json();
        var page = (await _admin.GetAsync("api/shop/admin/bf-account/page?merchantName=Shop").Json()).GetProperty("items")[0];
        Assert.Equal(("Shop B", true), (page.GetProperty("merchantName").GetString(), page.GetProperty("opened").GetBoolean()));
        // An unknown registerId is refused.
        await _admin.GetAsync($"api/shop/admin/bf-account/open/{Guid.NewGuid()}").Status(HttpStatusCode.Forbidden);
    }

    [Fact]
    public async Task LinkedMall_order_is_priced_from_the_mall_and_followed_by_its_callbacks()
    {
        var anonymous = factory.As(null);
        // Address lookup needs no login and returns a list for a known code. An unknown code is
        // refused.
        Assert.Equal("440303", (await anonymous.GetAsync(Mall + "address?code=440300").Json())[0].GetProperty("code").GetString());
        await anonymous.GetAsync(Mall + "address?code=999999").Status(HttpStatusCode.Forbidden);
        // Mall data: two items in category 1, two categories, and item LM1002 whose title is
        // compared as a literal.
        Assert.Equal(2, (await _admin.GetAsync(MallAdmin + "page?categoryId=1").Json()).GetProperty("totalCount").GetInt32());
        Assert.Equal(2, (await _admin.GetAsync(MallAdmin + "category").Json()).GetArrayLength());
        Assert.Equal("有机茶叶", (await _admin.GetAsync(MallAdmin + "detail/LM1002").Json()).GetProperty("title").GetString());

        var (alice, line) = (factory.As(ShopFactory.Alice), new { lmItemId = "LM1002", skuId = "S2", quantity = 2 });
        // Pricing through distribution-order needs no login: 2 units of S2 total 176, which is 88
        // each.
        var render = JsonDocument.Parse(await anonymous.PostAsJsonAsync(Mall + "distribution-order", line).Status(HttpStatusCode.OK)).RootElement;
        Assert.Equal(176m, render.GetProperty("totalAmount").GetDecimal());
        // An unknown SKU S9 is refused. An accepted order answers with the trade id as its plain
        // body, which the confirm route then uses.
        await alice.PostAsJsonAsync(Mall + "order", new { lmItemId = "LM1002", skuId = "S9", quantity = 1 }).Status(HttpStatusCode.Forbidden);
        var tradeId = await alice.PostAsJsonAsync(Mall + "order", line).Status(HttpStatusCode.OK);
        Assert.Equal(1, (await alice.GetAsync(Mall + "order-list").Json()).GetProperty("totalCount").GetInt32());

        var confirm = $"{Mall}confirm?distributionTradeId={tradeId}";
        // Ordering, listing and confirming all need a login.
        await anonymous.PostAsJsonAsync(Mall + "order", line).Status(HttpStatusCode.Unauthorized);
        await anonymous.GetAsync(Mall + "order-list").Status(HttpStatusCode.Unauthorized);
        await anonymous.GetAsync(confirm).Status(HttpStatusCode.Unauthorized);
        // Alice's confirm is refused before the mall has sent the PAID status and logistics
        // callbacks. After them it answers SUCCESS.
        await alice.GetAsync(confirm).Status(HttpStatusCode.Forbidden);
        Assert.True((await anonymous.PostAsJsonAsync(MallAdmin + "callback/order-status", new { distributionTradeId = tradeId, status = "PAID" }).Json()).GetProperty("success").GetBoolean());
        await anonymous.PostAsJsonAsync(MallAdmin + "callback/order-logistics", new { distributionTradeId = tradeId, logisticsNo = "YT9" }).Json();
        Assert.Equal("SUCCESS", await alice.GetAsync(confirm).Status(HttpStatusCode.OK));
        // The bill line joins trade id, item, SKU, quantity, amount 176 and CONFIRMED with commas.
        Assert.Equal($"{tradeId},LM1002,S2,2,176,CONFIRMED", (await _admin.GetAsync(MallAdmin + "distribution-bill/page").Json()).GetProperty("items")[0].GetString());

        // The SKU callback changes the price the next pricing uses: one unit of S2 now totals 80
        // instead of 88.
        await anonymous.PostAsJsonAsync(MallAdmin + "callback/goods-sku", new { lmItemId = "LM1002", skuId = "S2", price = 80m, stock = 9 }).Json();
        Assert.Contains("\"totalAmount\":80", await anonymous.PostAsJsonAsync(Mall + "distribution-order", new { lmItemId = "LM1002", skuId = "S2", quantity = 1 }).Status(HttpStatusCode.OK));
    }
}
