/*
 * Checks customer-owned address and invoice-title records, where setting a new default clears the
 * old one and other users are kept out, and the commission wallet, where withdrawals freeze funds
 * until an admin approves or refuses them. The wallet test writes a commission row straight into
 * ShopDbContext through a service scope, then works only through HTTP.
 */
using Microsoft.Extensions.DependencyInjection;
using QuaviNia.XTime.Shop.Entities;

namespace QuaviNia.XTime.Shop.Tests;

public class UserTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    private readonly HttpClient _alice = factory.As(ShopFactory.Alice);
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    [Fact]
    public async Task Addresses_and_titles_keep_one_default_of_the_callers_own()
    {
        const string Url = "api/shop/app/user-address";
        var first = await _alice.PostAsJsonAsync(Url, new { receiverName = "A", receiverPhone = "1", address = "1 Road", isDefault = true }).Json();
        // User-address answers are wrapped with a code of 200 and the record under data, unlike
        // the invoice-title answers below.
        Assert.Equal(200, first.GetProperty("code").GetInt32());
        var firstId = first.GetProperty("data").GetProperty("id").GetGuid();
        await _alice.PostAsJsonAsync(Url, new { receiverName = "A", receiverPhone = "1", address = "2 Road", isDefault = true }).Json();
        // Saving the second default address cleared the flag on the first.
        Assert.False((await _alice.GetAsync($"{Url}/{firstId}").Json()).GetProperty("data").GetProperty("isDefault").GetBoolean());
        Assert.Equal(2, (await _alice.GetAsync($"{Url}/page").Json()).GetProperty("data").GetProperty("totalCount").GetInt32());
        // An empty receiverPhone is refused with 403, and another customer reading this address
        // also gets 403.
        await _alice.PostAsJsonAsync(Url, new { receiverName = "A", receiverPhone = "", address = "3 Road" }).Status(HttpStatusCode.Forbidden);
        await factory.As(ShopFactory.Bob).GetAsync($"{Url}/{firstId}").Status(HttpStatusCode.Forbidden);
        await _alice.DeleteAsync($"{Url}/{firstId}").Json();

        var title = (await _alice.PostAsJsonAsync("api/shop/app/user-invoice-title", new { title = "ACME", taxNumber = "T1", isDefault = true }).Json()).GetProperty("id").GetGuid();
        var other = (await _alice.PostAsJsonAsync("api/shop/app/user-invoice-title", new { title = "Other", taxNumber = "T2" }).Json()).GetProperty("id").GetGuid();
        // Making the second title default clears the first's flag, and the page then lists Other
        // first.
        await _alice.PutAsJsonAsync($"api/shop/app/user-invoice-title/default/{other}", new { isDefault = true }).Json();
        Assert.False((await _alice.GetAsync($"api/shop/app/user-invoice-title/{title}").Json()).GetProperty("isDefault").GetBoolean());
        Assert.Equal("Other", (await _alice.GetAsync("api/shop/app/user-invoice-title/page").Json()).GetProperty("items")[0].GetProperty("title").GetString());
    }

    [Fact]
    public async Task Withdrawals_freeze_then_pay_out_or_return_the_balance()
    {
        using (var scope = factory.Services.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<ShopDbContext>();
            // A settled commission of 10 is the balance the withdrawals below draw on, so a
            // request for 11 is refused.
            db.DistributionCommissions.Add(new DistributionCommission { Id = Guid.NewGuid(), InviterUserId = Guid.Parse("3a000000-0000-0000-0000-000000000003"), OrderNo = "X1", Amount = 10m, Status = CommissionStatus.Settled, SettledTime = DateTime.Now });
            await db.SaveChangesAsync();
        }
        var bob = factory.As(ShopFactory.Bob);
        await bob.PostAsJsonAsync("api/shop/app/capital-accounts/withdrawal", new { amount = 11m }).Status(HttpStatusCode.Forbidden);
        var approved = (await bob.PostAsJsonAsync("api/shop/app/capital-accounts/withdrawal", new { amount = 3m }).Json()).GetProperty("id").GetGuid();
        var refused = (await bob.PostAsJsonAsync("api/shop/app/capital-accounts/withdrawal", new { amount = 2m }).Json()).GetProperty("id").GetGuid();
        // Two requests of 3 and 2 leave 5 frozen while they await review.
        Assert.Equal(5m, (await bob.GetAsync("api/shop/app/capital-accounts").Json()).GetProperty("frozen").GetDecimal());

        await _admin.PutAsJsonAsync($"api/shop/admin/user-wallet/withdrawal/examine/{approved}", new { status = 1 }).Json();
        await _admin.PutAsJsonAsync($"api/shop/admin/user-wallet/withdrawal/examine/{refused}", new { status = 2 }).Json();
        // A refused withdrawal cannot be reviewed again; approving it afterwards gives 403.
        await _admin.PutAsJsonAsync($"api/shop/admin/user-wallet/withdrawal/examine/{refused}", new { status = 1 }).Status(HttpStatusCode.Forbidden);
        var account = await bob.GetAsync("api/shop/app/capital-accounts").Json();
        // Approving 3 pays it out and refusing 2 returns it: available 10 - 3 = 7, frozen 0,
        // withdrawn 3.
        Assert.Equal((7m, 0m, 3m), (account.GetProperty("available").GetDecimal(), account.GetProperty("frozen").GetDecimal(), account.GetProperty("withdrawn").GetDecimal()));
        // Both withdrawals show in the bill and withdrawal pages, and the admin filter status=2
        // finds just the refused one.
        Assert.Equal(2, (await bob.GetAsync("api/shop/app/capital-accounts/bill/page").Json()).GetProperty("totalCount").GetInt32());
        Assert.Equal(2, (await bob.GetAsync("api/shop/app/capital-accounts/withdrawal/page").Json()).GetProperty("totalCount").GetInt32());
        Assert.Equal(1, (await _admin.GetAsync("api/shop/admin/user-wallet/withdrawal/page?status=2").Json()).GetProperty("totalCount").GetInt32());
    }
}
