// Stand-in for LinkedMall, an outside distribution-mall server: a small working replacement that holds its catalog and
// administrative division codes in linkedmall.json, prices orders from that catalog and keeps orders in memory.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;
using Volo.Abp;

namespace QuaviNia.LinkedMall;

public class LinkedMallStandIn
{
    private readonly JsonObject _data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "linkedmall.json"))).AsObject();
    private readonly ConcurrentDictionary<string, JsonObject> _orders = new();

    private IEnumerable<JsonObject> Items => _data["items"].AsArray().Select(x => x.AsObject());

    public (int Total, List<JsonNode> Items) ListItems(int skip, int take, int? categoryId)
    {
        var items = Items.Where(x => categoryId == null || (int)x["categoryId"] == categoryId).ToList();
        return (items.Count, items.Skip(skip).Take(take).Select(x => x.DeepClone()).ToList());
    }

    public JsonNode Categories() => _data["categories"].DeepClone();

    public JsonNode Item(string lmItemId) => Items.FirstOrDefault(x => (string)x["lmItemId"] == lmItemId)?.DeepClone() ?? throw new UserFriendlyException("商品不存在");

    public JsonNode Divisions(string code) => _data["divisions"][code ?? ""]?.DeepClone() ?? throw new UserFriendlyException("行政区划代码不存在");

    /// <summary>Prices a quantity of an item's SKU from the catalog; an unknown SKU or short stock is refused.</summary>
    public JsonObject Render(string lmItemId, string skuId, int quantity)
    {
        var sku = Sku(lmItemId, skuId);
        if (quantity <= 0 || quantity > (int)sku["stock"]) throw new UserFriendlyException("库存不足");
        var price = (decimal)sku["price"];
        return new JsonObject { ["lmItemId"] = lmItemId, ["skuId"] = skuId, ["quantity"] = quantity, ["price"] = price, ["totalAmount"] = price * quantity };
    }

    public JsonObject CreateOrder(string lmItemId, string skuId, int quantity)
    {
        var order = Render(lmItemId, skuId, quantity);
        order["distributionTradeId"] = "LMT" + Guid.NewGuid().ToString("N")[..16];
        return _orders[(string)order["distributionTradeId"]] = order;
    }

    /// <summary>A SKU change notice: the catalog takes the new price and stock.</summary>
    public void ChangeSku(string lmItemId, string skuId, decimal price, int stock)
    {
        var sku = Sku(lmItemId, skuId);
        (sku["price"], sku["stock"]) = (price, stock);
    }

    public List<JsonNode> Orders() => _orders.Values.Select(x => x.DeepClone()).ToList();

    private JsonNode Sku(string lmItemId, string skuId) =>
        Items.FirstOrDefault(x => (string)x["lmItemId"] == lmItemId)?["skus"].AsArray().FirstOrDefault(x => (string)x["skuId"] == skuId)
        ?? throw new UserFriendlyException("商品不存在");
}
