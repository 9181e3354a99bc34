/*
 * Drives the shop's group solitaire, activity page and probability game routes over HTTP, with one
 * ShopFactory shared by this class's tests as an xUnit class fixture and clients signed in as
 * Alice, Bob, the admin or no one. Each test walks one object through its lifecycle, checking
 * accepted calls through Json() and refused ones as 403 Forbidden.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace QuaviNia.XTime.Shop.Tests;

public class ActivityTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    private const string Solitaire = "api/shop/app/group-solitaire";
    private readonly HttpClient _alice = factory.As(ShopFactory.Alice);
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    [Fact]
    public async Task Distributor_keeps_group_solitaires_and_deleted_ones_stay_as_rows()
    {
        var sku = (await factory.CreateGoodsAsync("G-TEA", true, "G-TEA")).GetProperty("skus")[0].GetProperty("id").GetGuid();
        var body = new { title = "Relay tea", startTime = DateTime.Now.AddDays(-1), endTime = DateTime.Now.AddDays(1), skus = new[] { new { skuId = sku, price = 8m } } };
        // Alice is not yet an approved distributor, so this body is refused; after she applies and
        // the admin sets reviewStatus 1, the same body is accepted below.
        await _alice.PostAsJsonAsync(Solitaire, body).Status(HttpStatusCode.Forbidden);
        var record = await _alice.PostAsJsonAsync("api/shop/app/distribution/usergroup", new { realName = "Alice" }).Json();
        await _admin.PutAsJsonAsync("api/shop/admin/distribution/usergroup-reviewstatus", new { id = record.GetProperty("id").GetGuid(), reviewStatus = 1 }).Json();
        Assert.Equal(1, (await _alice.GetAsync(Solitaire + "/user-info").Json()).GetProperty("reviewStatus").GetInt32());

        var id = (await _alice.PostAsJsonAsync(Solitaire, body).Json()).GetProperty("id").GetGuid();
        // With on an anonymous type copies body with only the title changed, so the edit keeps the
        // one-day window and the SKU price of 8.
        await _alice.PutAsJsonAsync($"{Solitaire}/{id}", body with { title = "Relay tea 2" }).Json();
        // Started here, awaited through Status: Bob may not order against a solitaire not yet made
        // public.
        var order = factory.As(ShopFactory.Bob).PostAsJsonAsync("api/shop/app/orders/total-order", new { receiverName = "B", receiverPhone = "1", address = "x", groupSolitaireId = id, lines = new[] { new { skuId = sku, quantity = 1 } } });
        await order.Status(HttpStatusCode.Forbidden);
        await _alice.PutAsJsonAsync(Solitaire + "/public", new { id, isPublic = true }).Json();
        // Once public, one unit is priced at the solitaire's 8, both in the query-string preview
        // and in the placed order, which the admin list then counts.
        Assert.Equal(8m, (await factory.As(ShopFactory.Bob).GetAsync($"api/shop/app/orders/total-order?groupSolitaireId={id}&lines[0].skuId={sku}&lines[0].quantity=1").Json()).GetProperty("totalAmount").GetDecimal());
        Assert.Equal(8m, (await factory.As(ShopFactory.Bob).PostAsJsonAsync("api/shop/app/orders/total-order", new { receiverName = "B", receiverPhone = "1", address = "x", groupSolitaireId = id, lines = new[] { new { skuId = sku, quantity = 1 } } }).Json()).GetProperty("totalAmount").GetDecimal());
        Assert.Equal(1, (await _admin.GetAsync($"api/shop/admin/group-solitaire/order-list?groupSolitaireId={id}").Json()).GetProperty("totalCount").GetInt32());

        // A bodiless admin PUT changes the solitaire's status and answers 0 here; the read after
        // it still shows the edited title.
        Assert.Equal(0, (await _admin.PutAsync($"api/shop/admin/group-solitaire/{id}", null).Json()).GetProperty("status").GetInt32());
        Assert.Equal("Relay tea 2", (await _alice.GetAsync($"{Solitaire}/{id}").Json()).GetProperty("title").GetString());
        await _alice.DeleteAsync($"{Solitaire}/{id}").Json();
        // After the delete neither page counts the solitaire and the admin read is refused, yet
        // the row stays with IsDeleted set.
        Assert.Equal(0, (await _alice.GetAsync(Solitaire + "/page").Json()).GetProperty("totalCount").GetInt32());
        Assert.Equal(0, (await _admin.GetAsync("api/shop/admin/group-solitaire/page").Json()).GetProperty("totalCount").GetInt32());
        await _admin.GetAsync($"api/shop/admin/group-solitaire/{id}").Status(HttpStatusCode.Forbidden);
        using var scope = factory.Services.CreateScope();
        // IgnoreQueryFilters drops the context's global query filters, which would otherwise hide
        // the soft-deleted row from this query.
        Assert.True(await scope.ServiceProvider.GetRequiredService<ShopDbContext>().GroupSolitaires.IgnoreQueryFilters().AnyAsync(x => x.Id == id && x.IsDeleted));
    }

    [Fact]
    public async Task Activity_page_is_copied_and_read_publicly_only_while_published()
    {
        var page = await _admin.PostAsJsonAsync("api/shop/admin/activity-page", new { title = "Sale", content = "{\"blocks\":[1]}" }).Json();
        var id = page.GetProperty("id").GetGuid();
        var copy = await _admin.PostAsync($"api/shop/admin/activity-page/{id}", null).Json();
        Assert.Equal("{\"blocks\":[1]}", copy.GetProperty("content").GetString());
        Assert.False(copy.GetProperty("isPublished").GetBoolean());

        // factory.As(null) gives a client with no user; the public read is refused while the page
        // is unpublished, allowed after publishing, and refused again once unpublished.
        var anonymous = factory.As(null);
        await anonymous.GetAsync($"api/shop/public/activity-page/{id}").Status(HttpStatusCode.Forbidden);
        await _admin.PutAsJsonAsync($"api/shop/admin/activity-page/status/{id}", new { isPublished = true }).Json();
        Assert.Equal("Sale", (await anonymous.GetAsync($"api/shop/public/activity-page/{id}").Json()).GetProperty("title").GetString());
        await _admin.PutAsJsonAsync($"api/shop/admin/activity-page/status/{id}", new { isPublished = false }).Json();
        await anonymous.GetAsync($"api/shop/public/activity-page/{id}").Status(HttpStatusCode.Forbidden);
        // Interpolating the JsonElement works because ToString on a JSON string yields its bare
        // text, here the copy's Guid.
        await _admin.DeleteAsync($"api/shop/admin/activity-page/{copy.GetProperty("id")}").Json();
    }

    [Fact]
    public async Task Game_is_in_progress_while_enabled_and_in_its_window()
    {
        var game = await _admin.PostAsJsonAsync("api/shop/admin/probability-games", new
        {
            name = "Spin", startTime = DateTime.Now.AddDays(-1), endTime = DateTime.Now.AddDays(1), status = 1,
            prizes = new[] { new { name = "Cup", stock = 2, probability = 0.3m }, new { name = "Pen", stock = 0, probability = 0.5m } }
        }).Json();
        var id = game.GetProperty("id").GetGuid();
        // The game above has probabilities 0.3 + 0.5 = 0.8 and is accepted; this one adds up to
        // 0.8 + 0.8 = 1.6 and is refused.
        await _admin.PostAsJsonAsync("api/shop/admin/probability-games", new { name = "Bad", startTime = DateTime.Now, endTime = DateTime.Now.AddDays(1), prizes = new[] { new { name = "A", stock = 1, probability = 0.8m }, new { name = "B", stock = 1, probability = 0.8m } } }).Status(HttpStatusCode.Forbidden);
        var prizes = await _admin.GetAsync($"api/shop/admin/probability-games/prizes/{id}").Json();
        // The admin prize list holds only Cup, leaving out Pen with stock 0, while the app's game
        // detail below still returns both prizes.
        Assert.Equal("Cup", prizes.EnumerateArray().Single().GetProperty("name").GetString());
        Assert.Equal("Cup", (await _alice.GetAsync($"api/shop/app/probability-games/prize/{prizes[0].GetProperty("id")}").Json()).GetProperty("name").GetString());

        Assert.Contains((await _alice.GetAsync("api/shop/app/probability-games/in-progress").Json()).GetProperty("items").EnumerateArray(), x => x.GetProperty("id").GetGuid() == id);
        // The bodiless status PUT takes the game out of the in-progress list, though Alice can
        // still read its detail; she has drawn nothing, so her records count 0.
        await _admin.PutAsync($"api/shop/admin/probability-games/status/{id}", null).Json();
        Assert.DoesNotContain((await _alice.GetAsync("api/shop/app/probability-games/in-progress").Json()).GetProperty("items").EnumerateArray(), x => x.GetProperty("id").GetGuid() == id);
        Assert.Equal(2, (await _alice.GetAsync($"api/shop/app/probability-games/{id}").Json()).GetProperty("prizes").GetArrayLength());
        Assert.Equal(0, (await _alice.GetAsync("api/shop/app/probability-games/records").Json()).GetProperty("totalCount").GetInt32());
    }
}
