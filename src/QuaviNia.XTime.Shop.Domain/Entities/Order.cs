/*
 * Orders come in two levels: a ShopTotalOrder holds the payment and the ShopOrder rows under it,
 * and each ShopOrder carries a SupplierId and its goods lines. After-sales requests and reviews
 * hang off a goods line, and invoices hang off a total order. The address fields come from
 * OrderAddress, which is not an entity itself, so they become columns of both order tables. Goods
 * lines keep their own name, spec and price rather than reading them from the SKU, so later edits
 * to the goods do not change them.
 */
namespace QuaviNia.XTime.Shop.Entities;

public class OrderAddress
{
    public string ReceiverName { get; set; }
    public string ReceiverPhone { get; set; }
    public string Address { get; set; }
}

public class ShopTotalOrder : OrderAddress
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string OrderNo { get; set; }
    public OrderStatus Status { get; set; }
    public decimal TotalAmount { get; set; }
    public string PayAppId { get; set; }
    public string TradeNo { get; set; }
    public Guid? GroupSolitaireId { get; set; }
    public DateTime? PayTime { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
    /// <summary>
    /// Inverse of ShopOrder.TotalOrder; deleting a total order cascades to its orders, and from
    /// them to their goods lines.
    /// </summary>
    public List<ShopOrder> Orders { get; set; } = [];
}

public class ShopOrder : OrderAddress
{
    public Guid Id { get; set; }
    public Guid TotalOrderId { get; set; }
    public ShopTotalOrder TotalOrder { get; set; }
    public Guid UserId { get; set; }
    public Guid SupplierId { get; set; }
    public string OrderNo { get; set; }
    public OrderStatus Status { get; set; }
    public decimal Amount { get; set; }
    public string Remark { get; set; }
    public string LogisticsCompany { get; set; }
    public string LogisticsNo { get; set; }
    public DateTime? ShipTime { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
    public List<ShopOrderGoods> Goods { get; set; } = [];
}

public class ShopOrderGoods
{
    public Guid Id { get; set; }
    public Guid OrderId { get; set; }
    public ShopOrder Order { get; set; }
    public Guid GoodsId { get; set; }
    /// <summary>
    /// GoodsId and SkuId have no navigation, so they are not foreign keys, and the line outlives a
    /// deleted SKU.
    /// </summary>
    public Guid SkuId { get; set; }
    public string GoodsName { get; set; }
    public string SpecName { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public decimal DiscountAmount { get; set; }
    public decimal RefundAmount { get; set; }
}

public class ShopAfterSalesOrder
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string AfterSaleNo { get; set; }
    /// <summary>
    /// Required link to the goods line, so EF Core's default cascade removes after-sales requests
    /// along with the line.
    /// </summary>
    public Guid OrderGoodsId { get; set; }
    public ShopOrderGoods OrderGoods { get; set; }
    public int Quantity { get; set; }
    public decimal RefundMoney { get; set; }
    public AfterSaleType Type { get; set; }
    public AfterSaleGoodsStatus GoodsStatus { get; set; }
    public AfterSaleStatus Status { get; set; }
    public string Reason { get; set; }
    public string Description { get; set; }
    public string ReturnLogisticsCompany { get; set; }
    public string ReturnLogisticsNo { get; set; }
    public DateTime? ReturnTime { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class ShopOrderGoodsReview
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    /// <summary>
    /// Unique in ShopDbContext, allowing one review per goods line; it is not a foreign key, so the
    /// line can be removed without removing the review.
    /// </summary>
    public Guid OrderGoodsId { get; set; }
    public Guid SkuId { get; set; }
    public string GoodsName { get; set; }
    public string SpecName { get; set; }
    public int Score { get; set; }
    public string Content { get; set; }
    public string FollowUpContent { get; set; }
    public DateTime? FollowUpTime { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class ShopTotalOrderInvoice
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    /// <summary>
    /// A plain Guid with no navigation, so the database does not check that the order exists.
    /// </summary>
    public Guid TotalOrderId { get; set; }
    public string Title { get; set; }
    public string TaxNumber { get; set; }
    public decimal Amount { get; set; }
    public InvoiceStatus Status { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}
