/*
 * Drives the referral commission API over HTTP, with clients from the shared ShopFactory acting as
 * Alice, Bob and Admin. AliceInvitesBobAsync builds the chain the commission test needs: Alice
 * applies, staff approve her into a group with a rate, she receives an invite code and Bob binds
 * to it. The binding has to come before any of Bob's orders, because the commission on those
 * orders is what later shows on Alice's index, member and statistics routes. The second test
 * covers staff upkeep of levels and groups and needs no users.
 */
using MiniExcelLibs;

namespace QuaviNia.XTime.Shop.Tests;

public class DistributionTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    /// <summary>
    /// App holds customer-facing routes and Admin holds staff routes. Each call appends one segment
    /// to one of these prefixes.
    /// </summary>
    private const string App = "api/shop/app/distribution/", Admin = "api/shop/admin/distribution/";
    /// <summary>
    /// The factory ties each client to one user. Every Forbidden check therefore depends on which
    /// of these three clients makes the call.
    /// </summary>
    private readonly HttpClient _alice = factory.As(ShopFactory.Alice);
    private readonly HttpClient _bob = factory.As(ShopFactory.Bob);
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    /// <summary>Alice applies, is approved into a 10% group and gets her code; Bob binds to it.</summary>
    private async Task<string> AliceInvitesBobAsync()
    {
        await _alice.PostAsJsonAsync(App + "usergroup", new { realName = "Alice", phone = "1" }).Json();
        // Sending the same application a second time is refused, so an applicant can hold only one
        // application.
        await _alice.PostAsJsonAsync(App + "usergroup", new { realName = "Alice", phone = "1" }).Status(HttpStatusCode.Forbidden);
        var record = await _alice.GetAsync(App + "usergroup").Json();
        // reviewStatus 0 is the state just after applying. Until staff review it, the user-codes
        // route refuses Alice.
        Assert.Equal(0, record.GetProperty("reviewStatus").GetInt32());
        await _alice.GetAsync(App + "user-codes").Status(HttpStatusCode.Forbidden);

        // The group's rate of 0.1 sets Alice's commission later. The commission test expects 2 for
        // two units. That matches units at 10 each, as the 30 total for three units in OrderTests
        // suggests: 20 × 0.1 = 2.
        var group = await _admin.PostAsJsonAsync(Admin + "group", new { name = "Gold", commissionRate = 0.1m }).Json();
        // Approval sets reviewStatus 1 and assigns the group in the same call. The staff detail
        // then reports that group's name.
        await _admin.PutAsJsonAsync(Admin + "usergroup-reviewstatus", new { id = record.GetProperty("id").GetGuid(), reviewStatus = 1, groupId = group.GetProperty("id").GetGuid() }).Json();
        Assert.Equal("Gold", (await _admin.GetAsync($"{Admin}usergroup?id={record.GetProperty("id")}").Json()).GetProperty("groupName").GetString());

        // Asking for the code twice must give the same value, so the code stays the same across
        // calls.
        var code = (await _alice.GetAsync(App + "user-codes").Json()).GetProperty("code").GetString();
        Assert.Equal(code, (await _alice.GetAsync(App + "user-codes").Json()).GetProperty("code").GetString());
        // The binding rules are checked in turn: Alice cannot bind to her own code, an unknown
        // code is refused, Bob's first bind succeeds and his second bind to the same code is
        // refused.
        await _alice.PostAsJsonAsync(App + "user-relationship", new { inviteCode = code }).Status(HttpStatusCode.Forbidden);
        await _bob.PostAsJsonAsync(App + "user-relationship", new { inviteCode = "nope" }).Status(HttpStatusCode.Forbidden);
        await _bob.PostAsJsonAsync(App + "user-relationship", new { inviteCode = code }).Json();
        await _bob.PostAsJsonAsync(App + "user-relationship", new { inviteCode = code }).Status(HttpStatusCode.Forbidden);
        // The bound invitee appears on the inviter's relationship page under the user name bob.
        Assert.Equal("bob", (await _alice.GetAsync(App + "user-relationship-page").Json()).GetProperty("items")[0].GetProperty("userName").GetString());
        return code;
    }

    [Fact]
    public async Task Invitee_order_pays_commission_that_receipt_settles_and_refund_cancels()
    {
        // Bob is bound to Alice before he orders anything, so the commission on his orders goes to
        // her.
        await AliceInvitesBobAsync();
        // The true flag lists the goods so they can be ordered. The single code gives the one SKU
        // ordered here.
        var goods = await factory.CreateGoodsAsync("D-TEA", true, "D-TEA");
        var sku = goods.GetProperty("skus")[0].GetProperty("id").GetGuid();
        var first = (await factory.OrderAsync(ShopFactory.Bob, (sku, 2))).GetProperty("id").GetGuid();
        await factory.PayAsync(ShopFactory.Bob, first);
        // Once Bob pays, the commission counts as pending: 2 units at 10 each is 20, and 20 × 0.1
        // = 2.
        var index = await _alice.GetAsync(App + "index").Json();
        Assert.Equal(2m, index.GetProperty("pending").GetDecimal());

        // Shipping, then the buyer setting status 3, moves the same 2 from pending to settled.
        await factory.ShipAsync(ShopFactory.Bob, first);
        await _bob.PutAsJsonAsync($"api/shop/app/orders/total-order/status/{first}", new { status = 3 }).Json();
        Assert.Equal(2m, (await _alice.GetAsync(App + "index").Json()).GetProperty("settled").GetDecimal());

        // A second order of one unit earns its own pending 1 (10 × 0.1). The after-sale steps
        // below are expected to cancel it.
        var second = await factory.OrderAsync(ShopFactory.Bob, (sku, 1));
        await factory.PayAsync(ShopFactory.Bob, second.GetProperty("id").GetGuid());
        // This is a type 0 after-sale for the single unit. Staff set it to status 1 and then 5,
        // and only after that sequence does the commission page filtered by status 2 list the
        // cancelled item.
        var afterSale = await _bob.PostAsJsonAsync("api/shop/app/after-sales", new { orderGoodsId = second.GetProperty("orders")[0].GetProperty("goods")[0].GetProperty("id").GetGuid(), quantity = 1, type = 0 }).Json();
        await _admin.PutAsJsonAsync($"api/shop/app/after-sales/{afterSale.GetProperty("id")}", new { status = 1 }).Json();
        await _admin.PutAsJsonAsync($"api/shop/app/after-sales/{afterSale.GetProperty("id")}", new { status = 5 }).Json();
        Assert.Equal(2, (await _admin.GetAsync(Admin + "commission/page?status=2").Json()).GetProperty("items")[0].GetProperty("status").GetInt32());
        // With the first commission settled and the second cancelled, nothing is pending. The
        // member page shows 2, so the cancelled 1 is not counted.
        Assert.Equal(0m, (await _alice.GetAsync(App + "index").Json()).GetProperty("pending").GetDecimal());
        Assert.Equal(2m, (await _alice.GetAsync(App + "member/page").Json()).GetProperty("items")[0].GetProperty("commission").GetDecimal());

        // Statistics filtered by user name show one invitee and a commission of 2. The detail's
        // orderCount is 1 even though Bob placed two orders, the second of them refunded.
        var statistics = (await _admin.GetAsync(Admin + "statistics-page?userName=alice").Json()).GetProperty("items")[0];
        Assert.Equal(1, statistics.GetProperty("inviteCount").GetInt32());
        Assert.Equal(2m, statistics.GetProperty("commission").GetDecimal());
        Assert.Equal(1, (await _admin.GetAsync($"{Admin}statistics?id={statistics.GetProperty("id")}").Json()).GetProperty("orderCount").GetInt32());
        // The export is an Excel workbook read back with MiniExcel. useHeaderRow turns the first
        // row into keys such as UserName, and Single requires the user name filter to leave
        // exactly one row.
        var export = await _admin.GetByteArrayAsync(Admin + "statistics-export?userName=alice");
        var row = new MemoryStream(export).Query(useHeaderRow: true).Cast<IDictionary<string, object>>().Single();
        Assert.Equal("alice", row["UserName"]);
    }

    [Fact]
    public async Task Levels_and_groups_are_kept_by_staff()
    {
        // A level is created with rate 0.05. The update below, which also changes the name and
        // rank and sets commissionRate to 2, is expected to be refused.
        var level = await _admin.PostAsJsonAsync("api/shop/admin/distribution-level", new { name = "L1", rank = 1, commissionRate = 0.05m }).Json();
        var id = level.GetProperty("id").GetGuid();
        await _admin.PutAsJsonAsync($"api/shop/admin/distribution-level/{id}", new { name = "L1+", rank = 2, commissionRate = 2m }).Status(HttpStatusCode.Forbidden);
        // After the status change the level reports status 1. After deletion, fetching it by id is
        // refused.
        await _admin.PutAsJsonAsync($"api/shop/admin/distribution-level/status/{id}", new { status = 1 }).Json();
        Assert.Equal(1, (await _admin.GetAsync($"api/shop/admin/distribution-level/{id}").Json()).GetProperty("status").GetInt32());
        await _admin.DeleteAsync($"api/shop/admin/distribution-level/{id}").Json();
        await _admin.GetAsync($"api/shop/admin/distribution-level/{id}").Status(HttpStatusCode.Forbidden);

        // Group CRUD: after the rename, the filter name=Silver still finds the group under its new
        // name Silver 2.
        var group = (await _admin.PostAsJsonAsync(Admin + "group", new { name = "Silver", commissionRate = 0.05m }).Json()).GetProperty("id").GetGuid();
        await _admin.PutAsJsonAsync($"{Admin}group/{group}", new { name = "Silver 2", commissionRate = 0.06m }).Json();
        Assert.Equal("Silver 2", (await _admin.GetAsync(Admin + "group-page?name=Silver").Json()).GetProperty("items")[0].GetProperty("name").GetString());
        await _admin.DeleteAsync($"{Admin}group/{group}").Json();
        // The same staff group page is refused to a customer client.
        await _alice.GetAsync(Admin + "group-page").Status(HttpStatusCode.Forbidden);
    }
}
