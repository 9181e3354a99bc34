namespace QuaviNia.XTime.Shop;

/// <summary>商品上架状态</summary>
public enum GoodsStatus
{
    Unlisted = 0,
    Listed = 1
}

/// <summary>订单状态: the order of the values is the order of progress</summary>
public enum OrderStatus
{
    WaitPay = 0,
    Paid = 1,
    Shipped = 2,
    Completed = 3,
    Cancelled = 4,
    Closed = 5
}
