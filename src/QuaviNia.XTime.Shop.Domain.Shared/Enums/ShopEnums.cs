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

/// <summary>售后类型</summary>
public enum AfterSaleType
{
    RefundOnly = 0,
    ReturnAndRefund = 1
}

/// <summary>售后货物状态</summary>
public enum AfterSaleGoodsStatus
{
    NotReceived = 0,
    Received = 1
}

/// <summary>售后单状态</summary>
public enum AfterSaleStatus
{
    Pending = 0,
    Agreed = 1,
    Refused = 2,
    ReturnShipped = 3,
    GoodsReceived = 4,
    Refunded = 5
}

/// <summary>发票状态</summary>
public enum InvoiceStatus
{
    Pending = 0,
    Issued = 1,
    Refused = 2,
    Cancelled = 3
}
