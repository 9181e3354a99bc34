using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using QuaviNia.Payment;

namespace QuaviNia.XTime.Shop.Tests;

/// <summary>The started host on its own SQLite file; requests are sent as a user of appsettings.json.</summary>
public class ShopFactory : WebApplicationFactory<Program>
{
    public const string Admin = "admin-token", Alice = "alice-token", Bob = "bob-token";

    private readonly string _database = Path.Combine(Path.GetTempPath(), $"shop-{Guid.NewGuid():N}.db");

    protected override void ConfigureWebHost(IWebHostBuilder builder) => builder.UseSetting("ConnectionStrings:Default", $"Data Source={_database}");

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        File.Delete(_database);
    }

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

    /// <summary>As the customer: a total order for the given SKU lines; answers the order.</summary>
    public Task<JsonElement> OrderAsync(string token, params (Guid SkuId, int Quantity)[] lines) =>
        As(token).PostAsJsonAsync("api/shop/app/orders/total-order", new
        {
            receiverName = "Alice", receiverPhone = "555", address = "1 Road",
            lines = lines.Select(x => new { skuId = x.SkuId, quantity = x.Quantity })
        }).Json();

    /// <summary>Pays a total order: a WeChat payment, marked paid at the stand-in, then the provider's callback.</summary>
    public async Task PayAsync(string token, Guid totalOrderId)
    {
        var pay = await As(token).PostAsJsonAsync("api/shop/app/orders/total-order/wechat-order", new { totalOrderId }).Json();
        Services.GetRequiredService<PaymentStandIn>().MarkPaid(pay.GetProperty("tradeNo").GetString());
        await As(null).PostAsJsonAsync("api/shop/app/orders/pay-callback/wx", new { tradeNo = pay.GetProperty("tradeNo").GetString() }).Json();
    }

    /// <summary>As admin: ships every sub-order of a paid total order.</summary>
    public async Task ShipAsync(string token, Guid totalOrderId)
    {
        var total = await As(token).GetAsync($"api/shop/app/orders/total-order/{totalOrderId}").Json();
        foreach (var order in total.GetProperty("orders").EnumerateArray())
            await As(Admin).PutAsJsonAsync($"api/shop/admin/orders/status/{order.GetProperty("id")}", new { status = 2, logisticsCompany = "SF", logisticsNo = "SF" + order.GetProperty("orderNo") }).Json();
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
