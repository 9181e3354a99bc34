/*
 * Goods with their SKUs, and the SKUs that users have collected. Each SKU belongs to one goods row
 * through GoodsId, and each collect points at a SKU through SkuId. Both links are required, so EF
 * Core's default cascade removes SKUs along with their goods and collects along with their SKU.
 */
namespace QuaviNia.XTime.Shop.Entities;

public class ShopGoods
{
    public Guid Id { get; set; }
    public Guid SupplierId { get; set; }
    public string Name { get; set; }
    public string Introduce { get; set; }
    public GoodsStatus Status { get; set; }
    public bool IsRecommend { get; set; }
    public bool IsGift { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
    public List<ShopGoodsSku> Skus { get; set; } = [];
}

public class ShopGoodsSku
{
    public Guid Id { get; set; }
    public Guid GoodsId { get; set; }
    public ShopGoods Goods { get; set; }
    public string Code { get; set; }
    public string SpecName { get; set; }
    public decimal Price { get; set; }
    public int Stock { get; set; }
}

public class ShopGoodsCollect
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public Guid SkuId { get; set; }
    public ShopGoodsSku Sku { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}
