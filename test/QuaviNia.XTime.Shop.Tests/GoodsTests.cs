/*
 * Covers the goods catalogue. Staff create, edit, list, recommend and delete goods with their
 * SKUs. Goods with bad input are refused. Public and customer routes show only listed goods, and
 * customers keep favourites per SKU. Goods come from the factory's CreateGoodsAsync. Its listed
 * flag decides whether the public and app routes can see the goods, and each code becomes one SKU,
 * so two codes give two SKUs.
 */
namespace QuaviNia.XTime.Shop.Tests;

public class GoodsTests(ShopFactory factory) : IClassFixture<ShopFactory>
{
    private readonly HttpClient _admin = factory.As(ShopFactory.Admin);

    /// <summary>
    /// Passes the same arguments straight to the factory helper.
    /// </summary>
    private Task<JsonElement> CreateGoodsAsync(string name, bool listed, params string[] codes) => factory.CreateGoodsAsync(name, listed, codes);

    [Fact]
    public async Task Staff_keep_the_catalog()
    {
        var goods = await CreateGoodsAsync("Tea", false, "TEA-1", "TEA-2");
        var id = goods.GetProperty("id").GetGuid();
        Assert.Equal(2, goods.GetProperty("skus").GetArrayLength());
        // The update sends the first SKU with its id and a new SKU without an id. The detail then
        // shows the kept SKU first, with the same id and the new price 12, and TEA-3 second. TEA-2
        // was left out of the update and no longer appears.
        var keep = goods.GetProperty("skus")[0];

        await _admin.PutAsJsonAsync($"api/shop/admin/goods/{id}", new
        {
            supplierId = goods.GetProperty("supplierId").GetGuid(), name = "Green tea", introduce = "<p>Green</p>", isGift = true,
            skus = new object[] { new { id = keep.GetProperty("id").GetGuid(), code = "TEA-1", specName = "big", price = 12m, stock = 3 }, new { code = "TEA-3", price = 1m, stock = 1 } }
        }).Json();
        var detail = await _admin.GetAsync($"api/shop/admin/goods/{id}").Json();
        Assert.Equal(keep.GetProperty("id").GetGuid(), detail.GetProperty("skus")[0].GetProperty("id").GetGuid());
        Assert.Equal("TEA-1,TEA-3", string.Join(",", detail.GetProperty("skus").EnumerateArray().Select(x => x.GetProperty("code").GetString())));
        Assert.Equal(12m, detail.GetProperty("skus")[0].GetProperty("price").GetDecimal());

        // Status 1 and isRecommend let the staff page filtered by name and status 1 show the goods
        // as recommended. isGift from the update puts them on the gift page.
        await _admin.PutAsJsonAsync($"api/shop/admin/goods/status/{id}", new { status = 1 }).Json();
        await _admin.PutAsJsonAsync($"api/shop/admin/goods/isrecommend/{id}", new { isRecommend = true }).Json();
        var page = await _admin.GetAsync("api/shop/admin/goods/page?name=Green&status=1").Json();
        Assert.True(page.GetProperty("items")[0].GetProperty("isRecommend").GetBoolean());
        Assert.Equal(1, (await _admin.GetAsync("api/shop/admin/goods/gift-page?name=Green").Json()).GetProperty("totalCount").GetInt32());
        // The SKU page found by code TEA-1 reports the new goods name.
        Assert.Equal("Green tea", (await _admin.GetAsync("api/shop/admin/goods/goods-sku/page?code=TEA-1").Json()).GetProperty("items")[0].GetProperty("goodsName").GetString());
        // The introduce route answers the stored HTML as a plain string.
        Assert.Equal("<p>Green</p>", await _admin.GetStringAsync($"api/shop/admin/goods/introduce/{id}"));

        // After deletion the staff detail route is refused.
        await _admin.DeleteAsync($"api/shop/admin/goods/{id}").Json();
        await _admin.GetAsync($"api/shop/admin/goods/{id}").Status(HttpStatusCode.Forbidden);
    }

    [Fact]
    public async Task Taken_code_negative_price_and_unknown_supplier_are_refused()
    {
        var goods = await CreateGoodsAsync("Rice", true, "RICE-1");
        var supplierId = goods.GetProperty("supplierId").GetGuid();
        // Three refusals, each with a single problem: a SKU code already taken by Rice, a negative
        // price, and a random supplier id.
        await _admin.PostAsJsonAsync("api/shop/admin/goods", new { supplierId, name = "X", skus = new[] { new { code = "RICE-1", price = 1m, stock = 1 } } }).Status(HttpStatusCode.Forbidden);
        await _admin.PostAsJsonAsync("api/shop/admin/goods", new { supplierId, name = "X", skus = new[] { new { code = "X-1", price = -1m, stock = 1 } } }).Status(HttpStatusCode.Forbidden);
        await _admin.PostAsJsonAsync("api/shop/admin/goods", new { supplierId = Guid.NewGuid(), name = "X", skus = new[] { new { code = "X-2", price = 1m, stock = 1 } } }).Status(HttpStatusCode.Forbidden);
    }

    [Fact]
    public async Task Public_and_customer_routes_show_listed_goods_only()
    {
        var listed = await CreateGoodsAsync("Salt", true, "SALT-1", "SALT-2");
        var hidden = await CreateGoodsAsync("Sugar", false, "SUGAR-1");
        var anonymous = factory.As(null);
        // Sugar's SKU also has an S in its code, yet every item returned belongs to Salt.
        var page = await anonymous.GetAsync("api/shop/public/goods/sku/page?code=S").Json();
        Assert.All(page.GetProperty("items").EnumerateArray(), x => Assert.Equal("Salt", x.GetProperty("goodsName").GetString()));
        Assert.Equal("Salt", (await anonymous.GetAsync($"api/shop/public/goods/{listed.GetProperty("id")}").Json()).GetProperty("name").GetString());
        Assert.Equal("Salt", (await anonymous.GetAsync("api/shop/public/goods/sku/SALT-2").Json()).GetProperty("name").GetString());
        // Asking for one listed and one unlisted SKU returns only the listed goods, with just the
        // requested SKU under it.
        var bySku = await anonymous.PostAsJsonAsync("api/shop/public/goods/goods-sku", new { skuIds = new[] { listed.GetProperty("skus")[1].GetProperty("id").GetGuid(), hidden.GetProperty("skus")[0].GetProperty("id").GetGuid() } }).Json();
        Assert.Equal("SALT-2", bySku.GetProperty("goods")[0].GetProperty("skus")[0].GetProperty("code").GetString());
        Assert.Equal(1, bySku.GetProperty("goods").GetArrayLength());

        // Unlisted goods are refused by SKU code on the public side and by id on the app side.
        await anonymous.GetAsync("api/shop/public/goods/sku/SUGAR-1").Status(HttpStatusCode.Forbidden);
        var alice = factory.As(ShopFactory.Alice);
        Assert.Equal("<p>Salt</p>", await alice.GetStringAsync($"api/shop/app/goods/introduce/{listed.GetProperty("id")}"));
        await alice.GetAsync($"api/shop/app/goods/{hidden.GetProperty("id")}").Status(HttpStatusCode.Forbidden);
    }

    [Fact]
    public async Task Customers_keep_one_favourite_per_sku_of_their_own()
    {
        var skuId = (await CreateGoodsAsync("Oil", true, "OIL-1")).GetProperty("skus")[0].GetProperty("id").GetGuid();
        var alice = factory.As(ShopFactory.Alice);
        // Collecting the same SKU twice answers the same favourite id, so each customer has one
        // favourite per SKU.
        var first = await alice.PostAsync($"api/shop/app/goods-collect/{skuId}", null).Json();
        var again = await alice.PostAsync($"api/shop/app/goods-collect/{skuId}", null).Json();
        Assert.Equal(first.GetProperty("id").GetGuid(), again.GetProperty("id").GetGuid());
        var page = await alice.GetAsync("api/shop/app/goods-collect/page").Json();
        Assert.Equal(1, page.GetProperty("totalCount").GetInt32());
        Assert.Equal("Oil", page.GetProperty("items")[0].GetProperty("skuGoodsName").GetString());
        // isCollect is true while the favourite exists.
        Assert.True((await alice.GetAsync($"api/shop/app/goods-collect/collect/{skuId}").Json()).GetProperty("isCollect").GetBoolean());

        // Bob cannot delete Alice's favourite. Once Alice deletes it, isCollect becomes false.
        await factory.As(ShopFactory.Bob).DeleteAsync($"api/shop/app/goods-collect/{first.GetProperty("id")}").Status(HttpStatusCode.Forbidden);
        await alice.DeleteAsync($"api/shop/app/goods-collect/{first.GetProperty("id")}").Json();
        Assert.False((await alice.GetAsync($"api/shop/app/goods-collect/collect/{skuId}").Json()).GetProperty("isCollect").GetBoolean());
    }
}
