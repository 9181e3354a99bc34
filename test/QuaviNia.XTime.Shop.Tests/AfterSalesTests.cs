/*
 * Checks after-sales, logistics, reviews and invoices on paid total orders that PaidOrderAsync
 * builds, each test with its own goods code. In these tests after-sale type 0 is the only type
 * offered before shipping and type 1 is added once shipped; statuses move to 1 when the admin
 * agrees, 3 when the user sends goods back with logistics, 4 when they arrive and 5 on refund.
 * Refused moves, wrong owners and amounts beyond what is left are expected as 403 Forbidden.
 */
namespace QuaviNia.XTime.Shop.Tests;

public class AfterSalesTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    private readonly HttpClient _alice = factory.As(ShopFactory.Alice);
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    /// <summary>A paid total order of 3 × one SKU at 10; answers (total order id, its order line).</summary>
    private async Task<(Guid TotalOrderId, JsonElement Line)> PaidOrderAsync(string code)
    {
        var goods = await factory.CreateGoodsAsync(code, true, code);
        var order = await factory.OrderAsync(ShopFactory.Alice, (goods.GetProperty("skus")[0].GetProperty("id").GetGuid(), 3));
        var id = order.GetProperty("id").GetGuid();
        await factory.PayAsync(ShopFactory.Alice, id);
        // The line is the first goods line of the first order under the total order; its id and
        // skuId drive the after-sale, review and public review calls.
        return (id, order.GetProperty("orders")[0].GetProperty("goods")[0]);
    }

    [Fact]
    public async Task Refund_only_after_sale_is_agreed_and_refunded()
    {
        var (_, line) = await PaidOrderAsync("AS-TEA");
        var lineId = line.GetProperty("id").GetGuid();
        var types = await _alice.GetAsync($"api/shop/app/after-sales/types?orderGoodsId={lineId}").Json();
        // Before shipping, the paid line offers only type 0, compared as raw JSON text.
        Assert.Equal("[0]", types.GetProperty("types").GetRawText());
        Assert.Equal(1, (await _alice.GetAsync($"api/shop/app/after-sales/goods-status?orderGoodsId={lineId}").Json()).GetArrayLength());
        Assert.NotEqual(0, (await _alice.GetAsync("api/shop/app/after-sales/reasons?type=0").Json()).GetArrayLength());
        // Refund for 2 of the 3 units at 10 is 2 × 10 = 20.
        Assert.Equal(20m, (await _alice.GetAsync($"api/shop/app/after-sales/refund-money?orderGoodsId={lineId}&quantity=2").Json()).GetProperty("refundMoney").GetDecimal());

        var afterSale = await _alice.PostAsJsonAsync("api/shop/app/after-sales", new { orderGoodsId = lineId, quantity = 2, type = 0, reason = "不想要了" }).Json();
        Assert.Equal(20m, afterSale.GetProperty("refundMoney").GetDecimal());
        var id = afterSale.GetProperty("id").GetGuid();
        // With 2 units already under this after-sale, asking for 3 is capped at the 1 unit left: 1
        // × 10 = 10.
        Assert.Equal(10m, (await _alice.GetAsync($"api/shop/app/after-sales/refund-money?orderGoodsId={lineId}&quantity=3").Json()).GetProperty("refundMoney").GetDecimal());
        // Alice may not agree her own after-sale, and the admin may not jump straight to 5 before
        // agreeing with 1.
        await _alice.PutAsJsonAsync($"api/shop/app/after-sales/{id}", new { status = 1 }).Status(HttpStatusCode.Forbidden);
        await _admin.PutAsJsonAsync($"api/shop/app/after-sales/{id}", new { status = 5 }).Status(HttpStatusCode.Forbidden);
        await _admin.PutAsJsonAsync($"api/shop/app/after-sales/{id}", new { status = 1 }).Json();
        await _admin.PutAsJsonAsync($"api/shop/app/after-sales/{id}", new { status = 5 }).Json();
        Assert.Equal(5, (await _alice.GetAsync($"api/shop/app/after-sales/{id}").Json()).GetProperty("status").GetInt32());

        // Only 1 unit is left, so a second refund of 2 is refused, and type 1 is refused because
        // the line was never shipped.
        await _alice.PostAsJsonAsync("api/shop/app/after-sales", new { orderGoodsId = lineId, quantity = 2, type = 0 }).Status(HttpStatusCode.Forbidden);
        await _alice.PostAsJsonAsync("api/shop/app/after-sales", new { orderGoodsId = lineId, quantity = 1, type = 1 }).Status(HttpStatusCode.Forbidden);
        // Bob can neither read Alice's after-sale nor see any in his own page, while the admin
        // sees hers on the same app page route.
        await factory.As(ShopFactory.Bob).GetAsync($"api/shop/app/after-sales/{id}").Status(HttpStatusCode.Forbidden);
        Assert.Contains((await _alice.GetAsync("api/shop/app/after-sales/page?status=5").Json()).GetProperty("items").EnumerateArray(), x => x.GetProperty("id").GetGuid() == id);
        Assert.Contains((await _admin.GetAsync("api/shop/app/after-sales/page?status=5").Json()).GetProperty("items").EnumerateArray(), x => x.GetProperty("id").GetGuid() == id);
        Assert.Equal(0, (await factory.As(ShopFactory.Bob).GetAsync("api/shop/app/after-sales/page").Json()).GetProperty("totalCount").GetInt32());
    }

    [Fact]
    public async Task Return_is_shipped_back_received_and_refunded()
    {
        var (totalId, line) = await PaidOrderAsync("AS-RICE");
        await factory.ShipAsync(ShopFactory.Alice, totalId);
        var lineId = line.GetProperty("id").GetGuid();
        // Once shipped, the line offers both types.
        Assert.Equal(2, (await _alice.GetAsync($"api/shop/app/after-sales/types?orderGoodsId={lineId}").Json()).GetProperty("types").GetArrayLength());
        var id = (await _alice.PostAsJsonAsync("api/shop/app/after-sales", new { orderGoodsId = lineId, quantity = 1, type = 1, goodsStatus = 1 }).Json()).GetProperty("id").GetGuid();
        await _admin.PutAsJsonAsync($"api/shop/app/after-sales/{id}", new { status = 1 }).Json();
        // Unlike the refund-only case, an agreed return cannot go to 5 until the goods are sent
        // back (3) and received (4).
        await _admin.PutAsJsonAsync($"api/shop/app/after-sales/{id}", new { status = 5 }).Status(HttpStatusCode.Forbidden);
        await _alice.PutAsJsonAsync($"api/shop/app/after-sales/{id}", new { status = 3, logisticsCompany = "YTO", logisticsNo = "YT1" }).Json();
        await _admin.PutAsJsonAsync($"api/shop/app/after-sales/{id}", new { status = 4 }).Json();
        await _admin.PutAsJsonAsync($"api/shop/app/after-sales/{id}", new { status = 5 }).Json();

        // The return's own logistics number is readable by after-sale id, apart from the outbound
        // shipment, whose number starts with SF.
        Assert.Equal("YT1", (await _alice.GetAsync($"api/shop/app/order-logistic/after-sale-order?afterSaleOrderId={id}").Json()).GetProperty("logisticsNo").GetString());
        var tracking = await _alice.GetAsync($"api/shop/app/order-logistic/total-order/{totalId}").Json();
        Assert.StartsWith("SF", tracking[0].GetProperty("logisticsNo").GetString());
        Assert.Equal(1, (await _alice.GetAsync($"api/shop/app/order-logistic?totalOrderId={totalId}").Json()).GetProperty("logistics").GetArrayLength());
        // The logistics page lists both: the after-sale by its id and the outbound shipment by its
        // number.
        var page = (await _alice.GetAsync("api/shop/app/order-logistic/logistic/page").Json()).GetProperty("items").EnumerateArray().ToList();
        Assert.Contains(page, x => x.GetProperty("id").GetGuid() == id);
        Assert.Contains(page, x => x.GetProperty("logisticsNo").GetString() == tracking[0].GetProperty("logisticsNo").GetString());
    }

    [Fact]
    public async Task Completed_line_is_reviewed_once_with_one_follow_up()
    {
        var (totalId, line) = await PaidOrderAsync("AS-OIL");
        var lineId = line.GetProperty("id").GetGuid();
        // A line that is only paid cannot be reviewed; it becomes reviewable after shipping and
        // Alice's move of the total order to status 3.
        await _alice.PostAsJsonAsync("api/shop/app/goods-reviews", new { orderGoodsId = lineId, score = 5, content = "good" }).Status(HttpStatusCode.Forbidden);
        await factory.ShipAsync(ShopFactory.Alice, totalId);
        await _alice.PutAsJsonAsync($"api/shop/app/orders/total-order/status/{totalId}", new { status = 3 }).Json();
        Assert.Equal(1, (await _alice.GetAsync("api/shop/app/goods-reviews/not-reviews/page").Json()).GetProperty("totalCount").GetInt32());

        // Score 6 is refused while 5 is accepted, and a second review of the same line is refused.
        await _alice.PostAsJsonAsync("api/shop/app/goods-reviews", new { orderGoodsId = lineId, score = 6, content = "good" }).Status(HttpStatusCode.Forbidden);
        var review = await _alice.PostAsJsonAsync("api/shop/app/goods-reviews", new { orderGoodsId = lineId, score = 5, content = "good" }).Json();
        await _alice.PostAsJsonAsync("api/shop/app/goods-reviews", new { orderGoodsId = lineId, score = 4, content = "again" }).Status(HttpStatusCode.Forbidden);
        var id = review.GetProperty("id").GetGuid();
        // Only one follow-up is allowed per review; the line then leaves the not-reviewed page.
        await _alice.PutAsJsonAsync($"api/shop/app/goods-reviews/order-goods/{id}", new { followUpContent = "still good" }).Json();
        await _alice.PutAsJsonAsync($"api/shop/app/goods-reviews/order-goods/{id}", new { followUpContent = "more" }).Status(HttpStatusCode.Forbidden);
        Assert.Equal(0, (await _alice.GetAsync("api/shop/app/goods-reviews/not-reviews/page").Json()).GetProperty("totalCount").GetInt32());

        // The public review page needs no user; the interpolated JsonElement gives the bare skuId
        // text.
        var skuReviews = await factory.As(null).GetAsync($"api/shop/public/goods/sku/reviews/page?skuId={line.GetProperty("skuId")}").Json();
        Assert.Equal(1, skuReviews.GetProperty("totalCount").GetInt32());
        Assert.Equal("still good", skuReviews.GetProperty("items")[0].GetProperty("followUpContent").GetString());
    }

    [Fact]
    public async Task Invoice_amount_is_paid_less_invoiced_and_reviewed_once()
    {
        var (totalId, _) = await PaidOrderAsync("AS-SOAP");
        const string Url = "api/shop/app/total-order-invoices";
        // The paid total is 3 × 10 = 30, so 31 is refused; after invoicing 20, 30 − 20 = 10 is
        // left.
        await _alice.PostAsJsonAsync(Url, new { totalOrderId = totalId, title = "ACME", taxNumber = "T1", amount = 31m }).Status(HttpStatusCode.Forbidden);
        var invoice = await _alice.PostAsJsonAsync(Url, new { totalOrderId = totalId, title = "ACME", taxNumber = "T1", amount = 20m }).Json();
        Assert.Equal(10m, (await _alice.GetAsync($"{Url}/invoice-amount?totalOrderId={totalId}").Json()).GetProperty("invoiceAmount").GetDecimal());
        var id = invoice.GetProperty("id").GetGuid();
        // Only the admin reviews an invoice, and only once: 1 is accepted, a later 2 refused, and
        // Alice can no longer cancel it.
        await _alice.PutAsJsonAsync($"{Url}/status/{id}", new { status = 1 }).Status(HttpStatusCode.Forbidden);
        await _admin.PutAsJsonAsync($"{Url}/status/{id}", new { status = 1 }).Json();
        await _admin.PutAsJsonAsync($"{Url}/status/{id}", new { status = 2 }).Status(HttpStatusCode.Forbidden);
        await _alice.PutAsJsonAsync($"{Url}/{id}", new { cancel = true }).Status(HttpStatusCode.Forbidden);

        // A second invoice for the remaining 10 is cancelled, which gives the 10 back, yet it
        // still counts on the page: 2 invoices in all.
        var second = (await _alice.PostAsJsonAsync(Url, new { totalOrderId = totalId, title = "ACME", taxNumber = "T1", amount = 10m }).Json()).GetProperty("id").GetGuid();
        await _alice.PutAsJsonAsync($"{Url}/{second}", new { cancel = true }).Json();
        Assert.Equal(10m, (await _alice.GetAsync($"{Url}/invoice-amount?totalOrderId={totalId}").Json()).GetProperty("invoiceAmount").GetDecimal());
        Assert.Equal(2, (await _alice.GetAsync($"{Url}/page").Json()).GetProperty("totalCount").GetInt32());
    }
}
