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

/// <summary>启用状态</summary>
public enum EnableStatus
{
    Disabled = 0,
    Enabled = 1
}

/// <summary>优惠券类型: an amount off above a threshold, or a discount rate</summary>
public enum CouponType
{
    AmountOff = 0,
    Discount = 1
}

/// <summary>用户优惠券状态</summary>
public enum UserCouponState
{
    Unused = 0,
    Used = 1,
    Expired = 2
}

/// <summary>营销类型</summary>
public enum MarketingType
{
    GroupBuy = 0,
    DiscountPrice = 1,
    ExtraBuy = 2
}

/// <summary>审核状态</summary>
public enum ReviewStatus
{
    Pending = 0,
    Approved = 1,
    Refused = 2
}

/// <summary>佣金状态</summary>
public enum CommissionStatus
{
    Pending = 0,
    Settled = 1,
    Cancelled = 2
}
