/*
 * Covers promoter-based distribution for equity cards. Staff set up levels, a group and a
 * promoter. The promoter's invite code goes as inviterCode on a customer's card order, and
 * completing payment binds the buyer to the promoter and earns commission at the promoter's level
 * rate. Order matters: the user-codes route refuses Alice until she is made a promoter, and again
 * after her promoter status is set to 0.
 */
using Microsoft.Extensions.DependencyInjection;
using MiniExcelLibs;
using QuaviNia.Payment;

namespace QuaviNia.XTime.Shop.Tests;

public class EquityDistributionTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    private const string Admin = "api/shop/admin/equity-card/", App = "api/shop/app/equity-card/";
    /// <summary>
    /// Alice's user id, needed because the staff routes and the level detail route take a user id.
    /// </summary>
    private const string AliceId = "3a000000-0000-0000-0000-000000000002";
    private readonly HttpClient _alice = factory.As(ShopFactory.Alice);
    private readonly HttpClient _bob = factory.As(ShopFactory.Bob);
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    [Fact]
    public async Task Promoter_code_binds_a_buyer_whose_paid_sign_up_earns_commission_at_the_level_rate()
    {
        // Bronze needs nothing and pays 0.1. Silver needs 5 invites and 1000 in sales and pays
        // 0.2. With one invite Alice stays Bronze, and Silver is reported as her next level.
        await _admin.PostAsJsonAsync(Admin + "distribution-level", new { name = "Bronze", rank = 1, inviteCount = 0, salesAmount = 0m, commissionRate = 0.1m }).Json();
        await _admin.PostAsJsonAsync(Admin + "distribution-level", new { name = "Silver", rank = 2, inviteCount = 5, salesAmount = 1000m, commissionRate = 0.2m }).Json();
        var group = (await _admin.PostAsJsonAsync(Admin + "distribution-groups", new { name = "North" }).Json()).GetProperty("id").GetGuid();
        // Group membership alone does not unlock the code route. The promoter record with status 1
        // added below does.
        await _admin.PostAsJsonAsync(Admin + "distribution-usergroup", new { groupId = group, userId = AliceId, userName = "alice" }).Json();
        await _alice.GetAsync(App + "distribution-user-codes").Status(HttpStatusCode.Forbidden);
        await _admin.PostAsJsonAsync(Admin + "distribution-promoter", new { userId = AliceId, userName = "alice", status = 1 }).Json();
        Assert.True((await _admin.GetAsync(Admin + "distribution-user-group-list").Json()).GetProperty("items")[0].GetProperty("isPromoter").GetBoolean());

        // Two calls must give the same code.
        var code = (await _alice.GetAsync(App + "distribution-user-codes").Json()).GetProperty("code").GetString();
        Assert.Equal(code, (await _alice.GetAsync(App + "distribution-user-codes").Json()).GetProperty("code").GetString());

        // The card is priced at 100 and needs no sign-up fields, so "{}" is accepted. Bob's order
        // carries Alice's code as inviterCode.
        var card = (await _admin.PostAsJsonAsync("api/shop/admin/equity-cards", new { name = "Card", code = "D-CARD", price = 100m, validDays = 30, status = 1 }).Json()).GetProperty("id").GetGuid();
        var pay = await _bob.PostAsJsonAsync(App + "order", new { equityCardId = card, additionalInformation = "{}", inviterCode = code }).Json();
        // MarkPaid followed by the callback completes the payment. After this, the relationship
        // and commission show up: 100 × 0.1 Bronze rate = 10.
        factory.Services.GetRequiredService<PaymentStandIn>().MarkPaid(pay.GetProperty("tradeNo").GetString());
        await factory.As(null).PostAsJsonAsync($"{App}order-pay-callback/{Guid.NewGuid()}", new { tradeNo = pay.GetProperty("tradeNo").GetString() }).Json();

        Assert.Equal("bob", (await _alice.GetAsync(App + "distribution-user-relationship-page").Json()).GetProperty("items")[0].GetProperty("userName").GetString());
        var statistics = (await _admin.GetAsync(Admin + "distribution-statistic-page").Json()).GetProperty("items")[0];
        Assert.Equal(1, statistics.GetProperty("paidCount").GetInt32());
        Assert.Equal(10m, statistics.GetProperty("commission").GetDecimal());
        // The export is read with MiniExcel's header row as keys. Single requires exactly one row.
        var row = (IDictionary<string, object>)new MemoryStream(await _admin.GetByteArrayAsync(Admin + "distribution-statistic-export")).Query(useHeaderRow: true).Single();
        Assert.Equal("alice", row["UserName"]);

        var level = await _alice.GetAsync($"{App}distribution-user-level-detail/{AliceId}").Json();
        Assert.Equal("Bronze", level.GetProperty("levelName").GetString());
        Assert.Equal("Silver", level.GetProperty("nextLevelName").GetString());
        // The first item of the relationship detail page reports ranking 1.
        Assert.Equal(1, (await _alice.GetAsync(App + "distribution-user-relationship-detail-page").Json()).GetProperty("items")[0].GetProperty("ranking").GetInt32());

        // Setting promoter status 0 makes the code route refuse her again.
        await _admin.PutAsJsonAsync($"{Admin}distribution-promoter-status/{AliceId}", new { status = 0 }).Json();
        await _alice.GetAsync(App + "distribution-user-codes").Status(HttpStatusCode.Forbidden);
    }
}
