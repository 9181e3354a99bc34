using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace QuaviNia.XTime.Shop.Tests;

/// <summary>The started host on its own SQLite file; requests are sent as a user of appsettings.json.</summary>
public class ShopFactory : WebApplicationFactory<Program>
{
    public const string Admin = "admin-token", Alice = "alice-token", Bob = "bob-token";

    protected override void ConfigureWebHost(IWebHostBuilder builder) =>
        builder.UseSetting("ConnectionStrings:Default", $"Data Source={Path.Combine(Path.GetTempPath(), $"shop-{Guid.NewGuid():N}.db")}");

    public HttpClient As(string token)
    {
        var client = CreateClient();
        if (token != null) client.DefaultRequestHeaders.Authorization = new("Bearer", token);
        return client;
    }

    /// <summary>As admin: a new supplier and an item under it with the given SKU codes (price 10, stock 5 each); answers the item's detail.</summary>
    public async Task<JsonElement> CreateGoodsAsync(string name, bool listed, params string[] codes)
    {
        var admin = As(Admin);
        var supplier = await admin.PostAsJsonAsync("api/shop/admin/supplier", new { name, code = "SUP-" + Guid.NewGuid() }).Json();
        var goods = await admin.PostAsJsonAsync("api/shop/admin/goods", new
        {
            supplierId = supplier.GetProperty("id").GetGuid(), name, introduce = "<p>" + name + "</p>",
            status = listed ? 1 : 0, skus = codes.Select(c => new { code = c, specName = "std", price = 10m, stock = 5 })
        }).Json();
        return await admin.GetAsync($"api/shop/admin/goods/{goods.GetProperty("id")}").Json();
    }
}

public static class ResponseExtensions
{
    /// <summary>Asserts a success status and reads the JSON answer.</summary>
    public static async Task<JsonElement> Json(this Task<HttpResponseMessage> request)
    {
        var response = await request;
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode}: {body}");
        return body.Length == 0 ? default : JsonDocument.Parse(body).RootElement.Clone();
    }

    /// <summary>Asserts the given status and answers the body.</summary>
    public static async Task<string> Status(this Task<HttpResponseMessage> request, HttpStatusCode status)
    {
        var response = await request;
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.StatusCode == status, $"{(int)response.StatusCode}: {body}");
        return body;
    }
}
