namespace QuaviNia.XTime.Shop;

/// <summary>商品上架状态</summary>
public enum GoodsStatus
{
    Unlisted = 0,
    Listed = 1
}
