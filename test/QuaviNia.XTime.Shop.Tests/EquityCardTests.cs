/*
 * Covers equity cards from creation to payment and redemption. Staff create cards with equities.
 * Customers look cards up, price them, order with sign-up information and pay. Staff read records
 * masked or in full and export them, and batches of exchange codes give cards already paid.
 * CardAsync is the setup every test calls, each with its own card code. A payment completes only
 * when the trade number has been marked paid on the PaymentStandIn service from the factory's
 * container and the callback is then posted. Before that mark, the callback reports success false.
 */
using Microsoft.Extensions.DependencyInjection;
using MiniExcelLibs;
using QuaviNia.Payment;

namespace QuaviNia.XTime.Shop.Tests;

public class EquityCardTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    /// <summary>
    /// Sign-up information sent as a JSON string. The masking test compares what staff see against
    /// these fields, and records-original must return this exact string.
    /// </summary>
    private const string Info = "{\"mobile\":\"13812345678\",\"cardNum\":\"110101199001011234\",\"babyCard\":\"123\"}";
    private readonly HttpClient _alice = factory.As(ShopFactory.Alice);
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    /// <summary>As admin: a card on sale with two equities, asking for a mobile; answers the card's id.</summary>
    private async Task<Guid> CardAsync(string code)
    {
        // Each call creates two equities. The card then takes whichever two items the equity page
        // lists first.
        foreach (var name in new[] { "Free coffee", "Parking" })
            await _admin.PostAsJsonAsync("api/shop/admin/equity-cards/equity", new { name }).Json();
        var equityIds = (await _admin.GetAsync("api/shop/admin/equity-cards/equity-page").Json()).GetProperty("items").EnumerateArray().Take(2).Select(x => x.GetProperty("id").GetGuid());
        // signUpFields asks for mobile, so orders for this card must carry a mobile in their
        // additional information. Status 1 puts the card on sale, which the customer routes
        // require.
        return (await _admin.PostAsJsonAsync("api/shop/admin/equity-cards", new { name = "Gold " + code, code, price = 99m, validDays = 30, equityIds, signUpFields = new[] { "mobile" }, status = 1 }).Json()).GetProperty("id").GetGuid();
    }

    [Fact]
    public async Task Customer_signs_up_and_pays_for_a_card_on_sale()
    {
        var id = await CardAsync("GOLD");
        // Customers see the card with both equities. Looking it up by code echoes the inviter
        // query value back.
        Assert.Contains((await _alice.GetAsync("api/shop/app/equity-cards/page").Json()).GetProperty("items").EnumerateArray(), x => x.GetProperty("id").GetGuid() == id && x.GetProperty("equities").GetArrayLength() == 2);
        var byCode = await _alice.GetAsync("api/shop/app/equity-cards?code=GOLD&inviter=X1").Json();
        Assert.Equal(2, byCode.GetProperty("equities").GetArrayLength());
        Assert.Equal("X1", byCode.GetProperty("inviter").GetString());
        // calculate prices the card at its list price of 99.
        Assert.Equal(99m, (await _alice.PostAsJsonAsync("api/shop/app/equity-card/calculate", new { equityCardId = id }).Json()).GetProperty("price").GetDecimal());

        // Additional information without a mobile is refused because the card's sign-up fields
        // require one.
        await _alice.PostAsJsonAsync("api/shop/app/equity-card/order", new { equityCardId = id, additionalInformation = "{\"cardNum\":\"1\"}" }).Status(HttpStatusCode.Forbidden);
        // The order answers with a tradeNo for payment and a recordId for the sign-up record.
        var pay = await _alice.PostAsJsonAsync("api/shop/app/equity-card/order", new { equityCardId = id, additionalInformation = Info }).Json();
        var callback = new { tradeNo = pay.GetProperty("tradeNo").GetString() };
        // One random app id is used for both callbacks, and the second still succeeds. The first
        // fails because the trade is not yet marked paid, and the latest record stays unpaid.
        var appId = Guid.NewGuid();
        Assert.False((await factory.As(null).PostAsJsonAsync($"api/shop/app/equity-card/order-pay-callback/{appId}", callback).Json()).GetProperty("success").GetBoolean());
        Assert.False((await _alice.GetAsync("api/shop/app/equity-card/records-latest").Json()).GetProperty("isPaid").GetBoolean());
        // MarkPaid is what lets the repeated callback succeed and set isPaid on the record.
        factory.Services.GetRequiredService<PaymentStandIn>().MarkPaid(callback.tradeNo);
        Assert.True((await factory.As(null).PostAsJsonAsync($"api/shop/app/equity-card/order-pay-callback/{appId}", callback).Json()).GetProperty("success").GetBoolean());
        var record = await _alice.GetAsync($"api/shop/app/equity-card/records/{pay.GetProperty("recordId")}").Json();
        Assert.True(record.GetProperty("isPaid").GetBoolean());
        // Another customer reading this record is refused.
        await factory.As(ShopFactory.Bob).GetAsync($"api/shop/app/equity-card/records/{pay.GetProperty("recordId")}").Status(HttpStatusCode.Forbidden);

        // Taking the card off sale with status 0 makes the customer lookup by id refuse it.
        await _admin.PutAsJsonAsync("api/shop/admin/equity-cards/status", new { id, status = 0 }).Json();
        await _alice.GetAsync($"api/shop/app/equity-cards?id={id}").Status(HttpStatusCode.Forbidden);
    }

    [Fact]
    public async Task Staff_see_records_masked_except_on_the_original_route_and_export_them()
    {
        var id = await CardAsync("MASK");
        var recordId = (await _alice.PostAsJsonAsync("api/shop/app/equity-card/order", new { equityCardId = id, additionalInformation = Info }).Json()).GetProperty("recordId").GetGuid();
        // In the staff detail, the 11-character mobile becomes 11 stars. The 18-character cardNum
        // keeps its first 5 and last 9 characters with 4 stars between them. babyCard is left as
        // is.
        var masked = JsonDocument.Parse((await _admin.GetAsync($"api/shop/admin/equity-card/records/{recordId}").Json()).GetProperty("additionalInformation").GetString()).RootElement;
        Assert.Equal("***********", masked.GetProperty("mobile").GetString());
        Assert.Equal("11010****001011234", masked.GetProperty("cardNum").GetString());
        Assert.Equal("123", masked.GetProperty("babyCard").GetString());
        // The records page is masked too. Only records-original returns Info unchanged.
        var page = await _admin.GetAsync($"api/shop/admin/equity-card/records-page?equityCardId={id}").Json();
        Assert.Contains("*****", page.GetProperty("items")[0].GetProperty("additionalInformation").GetString());
        Assert.Equal(Info, (await _admin.GetAsync($"api/shop/admin/equity-card/records-original/{recordId}").Json()).GetProperty("additionalInformation").GetString());

        // records-export has one row, keyed by the Id header, for the single record.
        // records-list-export for the same card yields no data rows.
        var all = new MemoryStream(await _admin.GetByteArrayAsync($"api/shop/admin/equity-card/records-export?equityCardId={id}")).Query(useHeaderRow: true).ToList();
        Assert.Equal(recordId.ToString(), ((IDictionary<string, object>)all.Single())["Id"]?.ToString());
        Assert.Empty(new MemoryStream(await _admin.GetByteArrayAsync($"api/shop/admin/equity-card/records-list-export?equityCardId={id}")).Query(useHeaderRow: true));
    }

    [Fact]
    public async Task Exchange_code_gives_a_paid_card_once()
    {
        var id = await CardAsync("CODE");
        // A batch of 3 codes expiring one day from now. All three codes must differ.
        var batch = await _admin.PostAsJsonAsync("api/shop/admin/equity-card/exchange", new { equityCardId = id, count = 3, expireTime = DateTime.Now.AddDays(1) }).Json();
        var codes = batch.GetProperty("codes").EnumerateArray().Select(x => x.GetProperty("code").GetString()).ToList();
        Assert.Equal(3, codes.Distinct().Count());

        // Redemption answers a record that is already paid, with no payment step.
        var record = await _alice.PostAsJsonAsync("api/shop/app/equity-card/exchange", new { code = codes[0] }).Json();
        Assert.True(record.GetProperty("isPaid").GetBoolean());
        // The same code used by another customer is refused, and so is an unknown code.
        await factory.As(ShopFactory.Bob).PostAsJsonAsync("api/shop/app/equity-card/exchange", new { code = codes[0] }).Status(HttpStatusCode.Forbidden);
        await _alice.PostAsJsonAsync("api/shop/app/equity-card/exchange", new { code = "UNKNOWN" }).Status(HttpStatusCode.Forbidden);
        // Moving the batch's expiry into the past makes an unused code from it refused. Redemption
        // therefore follows the batch's current expiry.
        await _admin.PutAsJsonAsync($"api/shop/admin/equity-card/exchange/{batch.GetProperty("id")}", new { expireTime = DateTime.Now.AddDays(-1) }).Json();
        await _alice.PostAsJsonAsync("api/shop/app/equity-card/exchange", new { code = codes[1] }).Status(HttpStatusCode.Forbidden);
        // The export still lists all 3 codes, including the one redeemed.
        Assert.Equal(3, new MemoryStream(await _admin.GetByteArrayAsync($"api/shop/admin/equity-card/exchange-export?equityCardId={id}")).Query(useHeaderRow: true).Count());
    }
}
