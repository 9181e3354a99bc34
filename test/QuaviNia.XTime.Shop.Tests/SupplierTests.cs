/*
 * Covers admin supplier upkeep over HTTP: create, lookup by code, update, delete and a
 * code-filtered page, plus the refusals for bad input and the access check on the admin route.
 */
namespace QuaviNia.XTime.Shop.Tests;

public class SupplierTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    private const string Url = "api/shop/admin/supplier";

    [Fact]
    public async Task Staff_keep_suppliers()
    {
        var admin = factory.As(ShopFactory.Admin);
        var first = await admin.PostAsJsonAsync(Url, new { name = "Farm", code = "S-FARM", phone = "123" }).Json();
        var second = await admin.PostAsJsonAsync(Url, new { name = "Mill", code = "S-MILL" }).Json();
        Assert.Equal("123", first.GetProperty("phone").GetString());

        var byCode = await admin.GetAsync($"{Url}/code/S-FARM").Json();
        Assert.Equal(first.GetProperty("id").GetString(), byCode.GetProperty("id").GetString());

        // Saving a supplier under its own unchanged code S-FARM is accepted, while reusing another
        // supplier's code is refused in the next test.
        var updated = await admin.PutAsJsonAsync($"{Url}/{first.GetProperty("id")}", new { name = "Farm 2", code = "S-FARM" }).Json();
        Assert.Equal("Farm 2", updated.GetProperty("name").GetString());

        await admin.DeleteAsync($"{Url}/{second.GetProperty("id")}").Json();
        // After the delete only Farm 2 matches the code filter S-, so the total is 1.
        var page = await admin.GetAsync($"{Url}/page?code=S-").Json();
        Assert.Equal(1, page.GetProperty("totalCount").GetInt32());
        Assert.Equal("Farm 2", page.GetProperty("items")[0].GetProperty("name").GetString());
        // Reading the deleted supplier is answered with 403.
        await admin.GetAsync($"{Url}/{second.GetProperty("id")}").Status(HttpStatusCode.Forbidden);
    }

    [Fact]
    public async Task Taken_code_empty_name_and_unknown_id_are_refused()
    {
        var admin = factory.As(ShopFactory.Admin);
        await admin.PostAsJsonAsync(Url, new { name = "Dairy", code = "S-DAIRY" }).Json();
        // A second supplier with the taken code S-DAIRY is refused with 403 and a body containing
        // the expected message text.
        Assert.Contains("已存在", await admin.PostAsJsonAsync(Url, new { name = "Other", code = "S-DAIRY" }).Status(HttpStatusCode.Forbidden));
        await admin.PostAsJsonAsync(Url, new { name = " ", code = "S-EMPTY" }).Status(HttpStatusCode.Forbidden);
        await admin.PutAsJsonAsync($"{Url}/{Guid.NewGuid()}", new { name = "X", code = "S-X" }).Status(HttpStatusCode.Forbidden);
    }

    [Fact]
    public async Task Admin_route_refuses_anonymous_and_customers()
    {
        // Without a token the route answers 401; a customer token is authenticated but not
        // allowed, so 403.
        await factory.As(null).GetAsync($"{Url}/page").Status(HttpStatusCode.Unauthorized);
        await factory.As(ShopFactory.Alice).GetAsync($"{Url}/page").Status(HttpStatusCode.Forbidden);
    }
}
