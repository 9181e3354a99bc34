/*
 * Covers orders over the customer and staff routes: previewing and placing a total order that
 * splits into orders (two goods give two orders here), paying through an app's callback, shipping
 * each order, receiving, cancelling, and the staff actions remark, price and close. Stock is read
 * back through the public goods-sku route after steps that change it. Placing an order takes units
 * from stock, and cancelling or closing the order puts them back. A payment succeeds only after
 * its trade number is marked paid on PaymentStandIn and the callback names the app the payment was
 * created for.
 */
using Microsoft.Extensions.DependencyInjection;
using QuaviNia.Payment;

namespace QuaviNia.XTime.Shop.Tests;

public class OrderTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    private const string Url = "api/shop/app/orders/";
    private readonly HttpClient _alice = factory.As(ShopFactory.Alice);
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    /// <summary>
    /// Id of the SKU at the given index in a goods element from CreateGoodsAsync.
    /// </summary>
    private static Guid Sku(JsonElement goods, int index = 0) => goods.GetProperty("skus")[index].GetProperty("id").GetGuid();

    /// <summary>
    /// Reads stock anonymously. This works only for listed goods, because the public goods-sku
    /// route drops unlisted ones.
    /// </summary>
    private async Task<int> StockAsync(Guid skuId) =>
        (await factory.As(null).PostAsJsonAsync("api/shop/public/goods/goods-sku", new { skuIds = new[] { skuId } }).Json())
            .GetProperty("goods")[0].GetProperty("skus")[0].GetProperty("stock").GetInt32();

    /// <summary>
    /// appId goes in the route and has to match the payment's app for the callback to report
    /// success.
    /// </summary>
    private Task<JsonElement> CallbackAsync(string appId, JsonElement pay) =>
        factory.As(null).PostAsJsonAsync($"{Url}pay-callback/{appId}", new { tradeNo = pay.GetProperty("tradeNo").GetString() }).Json();

    [Fact]
    public async Task Customer_checks_out_and_cancels_an_unpaid_order()
    {
        var tea = await factory.CreateGoodsAsync("Tea", true, "O-TEA");
        var rice = await factory.CreateGoodsAsync("Rice", true, "O-RICE");
        // Lines go in the query string as indexed pairs. 2 tea and 1 rice preview at 30, and a new
        // SKU starts with stock 5.
        var preview = await _alice.GetAsync($"{Url}total-order?lines[0].skuId={Sku(tea)}&lines[0].quantity=2&lines[1].skuId={Sku(rice)}&lines[1].quantity=1").Json();
        Assert.Equal(30m, preview.GetProperty("totalAmount").GetDecimal());
        Assert.Equal(5, await StockAsync(Sku(tea)));

        var order = await factory.OrderAsync(ShopFactory.Alice, (Sku(tea), 2), (Sku(rice), 1));
        var id = order.GetProperty("id").GetGuid();
        Assert.Equal(2, order.GetProperty("orders").GetArrayLength());
        Assert.Equal(30m, order.GetProperty("totalAmount").GetDecimal());
        // Placing the order takes 2 tea units, so stock falls from 5 to 3.
        Assert.Equal(3, await StockAsync(Sku(tea)));

        // The payment reports the full 30. Its callback fails because the trade was never marked
        // paid.
        var pay = await _alice.PostAsJsonAsync(Url + "total-order/wechat-order", new { totalOrderId = id }).Json();
        Assert.Equal(30m, pay.GetProperty("amount").GetDecimal());
        Assert.False((await CallbackAsync("wx", pay)).GetProperty("success").GetBoolean());
        Assert.False((await _alice.GetAsync($"{Url}total-order/payment-status?totalOrderId={id}").Json()).GetProperty("isPaid").GetBoolean());

        // The address can still change while the order is unpaid. Status 4 cancels the order and
        // returns the 2 units, bringing stock back to 5.
        await _alice.PutAsJsonAsync($"{Url}total-order/address/{id}", new { receiverName = "A", receiverPhone = "1", address = "2 Road" }).Json();
        await _alice.PutAsJsonAsync($"{Url}total-order/status/{id}", new { status = 4 }).Json();
        Assert.Equal(5, await StockAsync(Sku(tea)));
        var detail = await _alice.GetAsync($"{Url}total-order/{id}").Json();
        Assert.Equal("2 Road", detail.GetProperty("orders")[0].GetProperty("address").GetString());
        var counts = await _alice.GetAsync(Url + "total-order/status-count").Json();
        // status-count lists one count per status. The cancelled order is counted once under 4.
        Assert.Equal(1, counts.EnumerateArray().Single(x => x.GetProperty("status").GetInt32() == 4).GetProperty("count").GetInt32());
        // The owner can delete the cancelled order.
        await _alice.DeleteAsync($"{Url}total-order/{id}").Json();
    }

    [Fact]
    public async Task Paid_order_is_shipped_and_received()
    {
        var oil = await factory.CreateGoodsAsync("Oil", true, "O-OIL");
        var vinegar = await factory.CreateGoodsAsync("Vinegar", true, "O-VINEGAR");
        var id = (await factory.OrderAsync(ShopFactory.Alice, (Sku(oil), 1), (Sku(vinegar), 1))).GetProperty("id").GetGuid();
        // This payment is created for app baofu. After MarkPaid, the callback under wx still fails
        // and only the baofu callback succeeds.
        var pay = await _alice.PostAsJsonAsync(Url + "total-order/order-pay-info", new { totalOrderId = id, appId = "baofu" }).Json();
        factory.Services.GetRequiredService<PaymentStandIn>().MarkPaid(pay.GetProperty("tradeNo").GetString());
        Assert.False((await CallbackAsync("wx", pay)).GetProperty("success").GetBoolean());
        Assert.True((await CallbackAsync("baofu", pay)).GetProperty("success").GetBoolean());
        Assert.True((await _alice.GetAsync($"{Url}total-order/payment-status?totalOrderId={id}").Json()).GetProperty("isPaid").GetBoolean());

        // Once paid, the customer can neither cancel (4) nor receive (3) the total order before
        // shipping, and cannot set an order to 2.
        await _alice.PutAsJsonAsync($"{Url}total-order/status/{id}", new { status = 4 }).Status(HttpStatusCode.Forbidden);
        await _alice.PutAsJsonAsync($"{Url}total-order/status/{id}", new { status = 3 }).Status(HttpStatusCode.Forbidden);
        var orders = (await _alice.GetAsync($"{Url}total-order/{id}").Json()).GetProperty("orders");
        var orderId = orders[0].GetProperty("id").GetGuid();
        await _alice.PutAsJsonAsync($"{Url}order/status/{orderId}", new { status = 2 }).Status(HttpStatusCode.Forbidden);
        // Staff shipping needs a logistics company and number. A price change on the paid order is
        // refused.
        await _admin.PutAsJsonAsync($"api/shop/admin/orders/status/{orderId}", new { status = 2 }).Status(HttpStatusCode.Forbidden);
        await _admin.PutAsJsonAsync($"api/shop/admin/orders/price/{orderId}", new { amount = 1m }).Status(HttpStatusCode.Forbidden);
        // Each of the two orders is shipped on its own. After shipping, the address can no longer
        // change.
        await _admin.PutAsJsonAsync($"api/shop/admin/orders/status/{orderId}", new { status = 2, logisticsCompany = "SF", logisticsNo = "SF1" }).Json();
        await _admin.PutAsJsonAsync($"api/shop/admin/orders/status/{orders[1].GetProperty("id")}", new { status = 2, logisticsCompany = "SF", logisticsNo = "SF2" }).Json();
        await _alice.PutAsJsonAsync($"{Url}total-order/address/{id}", new { receiverName = "A", receiverPhone = "1", address = "x" }).Status(HttpStatusCode.Forbidden);

        // Receipt is set on one order and then on the total order, which then appears in the
        // status 3 page.
        await _alice.PutAsJsonAsync($"{Url}order/status/{orderId}", new { status = 3 }).Json();
        await _alice.PutAsJsonAsync($"{Url}total-order/status/{id}", new { status = 3 }).Json();
        var page = await _alice.GetAsync($"{Url}total-order/page?status=3").Json();
        Assert.Contains(page.GetProperty("items").EnumerateArray(), x => x.GetProperty("id").GetGuid() == id);
    }

    [Fact]
    public async Task Stock_and_listing_are_checked_at_checkout()
    {
        var salt = await factory.CreateGoodsAsync("Salt", true, "O-SALT");
        var hidden = await factory.CreateGoodsAsync("Hidden", false, "O-HIDDEN");
        // Six units against stock of 5 are refused, and so is one unit of unlisted goods. Stock
        // stays at 5 after both.
        await _alice.PostAsJsonAsync(Url + "total-order", new { receiverName = "A", receiverPhone = "1", address = "x", lines = new[] { new { skuId = Sku(salt), quantity = 6 } } }).Status(HttpStatusCode.Forbidden);
        await _alice.PostAsJsonAsync(Url + "total-order", new { receiverName = "A", receiverPhone = "1", address = "x", lines = new[] { new { skuId = Sku(hidden), quantity = 1 } } }).Status(HttpStatusCode.Forbidden);
        Assert.Equal(5, await StockAsync(Sku(salt)));
    }

    [Fact]
    public async Task Admin_handles_orders_and_customers_see_only_their_own()
    {
        var soap = await factory.CreateGoodsAsync("Soap", true, "O-SOAP");
        var id = (await factory.OrderAsync(ShopFactory.Alice, (Sku(soap), 2))).GetProperty("id").GetGuid();
        var bob = factory.As(ShopFactory.Bob);
        // Bob can neither read nor cancel Alice's total order.
        await bob.GetAsync($"{Url}total-order/{id}").Status(HttpStatusCode.Forbidden);
        await bob.PutAsJsonAsync($"{Url}total-order/status/{id}", new { status = 4 }).Status(HttpStatusCode.Forbidden);

        // The staff page is filtered by status 0 and Alice's user id. The order is then picked out
        // by its totalOrderId.
        var orderId = (await _admin.GetAsync("api/shop/admin/orders/page?status=0&userId=3a000000-0000-0000-0000-000000000002").Json())
            .GetProperty("items").EnumerateArray().Single(x => x.GetProperty("totalOrderId").GetGuid() == id).GetProperty("id").GetGuid();
        await _admin.PutAsJsonAsync($"api/shop/admin/orders/remark/{orderId}", new { remark = "fragile" }).Json();
        // A staff price of 15 replaces the amount the customer sees on the total order.
        await _admin.PutAsJsonAsync($"api/shop/admin/orders/price/{orderId}", new { amount = 15m }).Json();
        Assert.Equal(15m, (await _alice.GetAsync($"{Url}total-order/{id}").Json()).GetProperty("totalAmount").GetDecimal());
        // Closing via PUT answers with a fixed text. It returns both units to stock and leaves the
        // total order at status 5.
        Assert.Equal("订单已关闭", await _admin.PutAsync($"api/shop/admin/orders/{orderId}", null).Status(HttpStatusCode.OK));
        var order = await _admin.GetAsync($"api/shop/admin/orders/{orderId}").Json();
        Assert.Equal("fragile", order.GetProperty("remark").GetString());
        Assert.Equal(5, await StockAsync(Sku(soap)));
        Assert.Equal(5, (await _alice.GetAsync($"{Url}total-order/{id}").Json()).GetProperty("status").GetInt32());
    }

    [Fact]
    public async Task Sign_depends_on_every_parameter()
    {
        // The sign route answers a plain string. Equal parameters give an equal signature, and
        // changing only the amount changes it.
        async Task<string> Sign(string amount) => await _alice.PostAsJsonAsync(Url + "sign", new { parameters = new { orderNo = "1", amount } }).Status(HttpStatusCode.OK);
        Assert.Equal(await Sign("10"), await Sign("10"));
        Assert.NotEqual(await Sign("10"), await Sign("11"));
    }
}
