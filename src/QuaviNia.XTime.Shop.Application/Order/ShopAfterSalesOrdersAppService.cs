/*
 * Handles customers' refund and return requests on single order lines, and the merchant's handling
 * of those requests. Each customer entry point starts from FindLineAsync, which only returns a
 * line of the caller's own order from Paid through Completed. That one lookup guards creation, the
 * refund preview and the option lists. The quantity and money already claimed on a line are
 * counted from its non-refused after-sales orders. AfterSaleStatusChangeAsync then moves each
 * order through a fixed table of transitions, and on Refunded it adds the refund to the line and
 * cancels the total order's commission.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Distribution;
using QuaviNia.XTime.Shop.Order;
using QuaviNia.XTime.Shop.Shop.Dto.ShopAfterSalesOrder;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.Shop;

public class ShopAfterSalesOrdersAppService(ShopDbContext db, ICurrentUser currentUser, CurrentMerchant merchant, DistributionCommissionManager commissionManager)
    : ApplicationService, IShopAfterSalesOrdersAppService
{
    /// <summary>
    /// Fixed reason lists per type. GetAfterSalesReasonAsync indexes this dictionary directly, so a
    /// type without an entry throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<AfterSaleType, string[]> Reasons = new()
    {
        [AfterSaleType.RefundOnly] = ["不想要了", "拍错/多拍", "未按约定时间发货", "其他"],
        [AfterSaleType.ReturnAndRefund] = ["质量问题", "商品与描述不符", "少件/漏发", "其他"]
    };

    public async Task<CreateShopAfterSalesOrderResponseDto> CreateShopAfterSalesOrderAsync(CreateShopAfterSalesOrderRequestDto input)
    {
        var line = await FindLineAsync(input.OrderGoodsId);
        if (!AllowedTypes(line).Contains(input.Type)) throw new UserFriendlyException("该订单不支持此售后类型");
        // Non-refused orders include refunded ones, so each unit of a line can be claimed only
        // once overall. Example: on a line of 3 with a pending order for 2, a new request may take
        // at most 1.
        var open = await db.AfterSalesOrders.Where(x => x.OrderGoodsId == line.Id && x.Status != AfterSaleStatus.Refused).SumAsync(x => x.Quantity);
        // Zero or negative quantities pass this check, but RefundMoneyAsync rejects them below.
        if (input.Quantity > line.Quantity - open) throw new UserFriendlyException("售后数量超出可申请数量");
        var afterSale = input.Adapt<ShopAfterSalesOrder>();
        afterSale.Id = Guid.NewGuid();
        afterSale.UserId = currentUser.Id.Value;
        // The number is AS, then local time to the millisecond, then a random value from 1000 to
        // 9998.
        afterSale.AfterSaleNo = $"AS{DateTime.Now:yyyyMMddHHmmssfff}{Random.Shared.Next(1000, 9999)}";
        // This runs before the new order is added, so the money cap only counts earlier orders.
        afterSale.RefundMoney = await RefundMoneyAsync(line, input.Quantity);
        afterSale.OrderGoods = line;
        db.AfterSalesOrders.Add(afterSale);
        await db.SaveChangesAsync();
        return afterSale.Adapt<CreateShopAfterSalesOrderResponseDto>();
    }

    public async Task<OrderGoodRefundMoneyResponseDto> OrderGoodRefundMoneyAsync(OrderGoodRefundMoneyRequestDto input) =>
        new() { RefundMoney = await RefundMoneyAsync(await FindLineAsync(input.OrderGoodsId), input.Quantity) };

    public async Task<PagedResultDto<AfterSalesOrderPageResponseDto>> GetAfterSalesOrderPageAsync(AfterSalesOrderPageRequestDto input) =>
        await db.AfterSalesOrders.Include(x => x.OrderGoods).WhereIf(!await merchant.IsMerchantAsync(), x => x.UserId == currentUser.Id)
            .WhereIf(input.Status.HasValue, x => x.Status == input.Status).OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<ShopAfterSalesOrder, AfterSalesOrderPageResponseDto>(input);

    public async Task<AfterSalesOrderResponseDto> GetAfterSalesOrdersAsync(Guid id) => (await FindAsync(id)).Adapt<AfterSalesOrderResponseDto>();

    public async Task<AfterSaleStatusChangeResponseDto> AfterSaleStatusChangeAsync(Guid id, AfterSaleStatusChangeRequestDto input)
    {
        var afterSale = await FindAsync(id);
        var isMerchant = await merchant.IsMerchantAsync();
        // The allowed moves and who may make them. The merchant may agree to or refuse a pending
        // order. The merchant may refund an agreed order directly only for RefundOnly; for a
        // return, the merchant marks the goods received and then refunds. Only the owning customer
        // may mark a ReturnAndRefund order as shipped back, and must give both logistics fields.
        // Any other pair is refused, including keeping the same status.
        var allowed = (afterSale.Status, input.Status) switch
        {
            (AfterSaleStatus.Pending, AfterSaleStatus.Agreed or AfterSaleStatus.Refused) => isMerchant,
            (AfterSaleStatus.Agreed, AfterSaleStatus.Refunded) => isMerchant && afterSale.Type == AfterSaleType.RefundOnly,
            (AfterSaleStatus.Agreed, AfterSaleStatus.ReturnShipped) => afterSale.UserId == currentUser.Id && afterSale.Type == AfterSaleType.ReturnAndRefund
                && !string.IsNullOrWhiteSpace(input.LogisticsCompany) && !string.IsNullOrWhiteSpace(input.LogisticsNo),
            (AfterSaleStatus.ReturnShipped, AfterSaleStatus.GoodsReceived) or (AfterSaleStatus.GoodsReceived, AfterSaleStatus.Refunded) => isMerchant,
            _ => false
        };
        if (!allowed) throw new UserFriendlyException("当前售后状态不允许此操作");
        afterSale.Status = input.Status;
        // The logistics service reads these fields; it picks after-sales orders that have a return
        // logistics number.
        if (input.Status == AfterSaleStatus.ReturnShipped)
        {
            afterSale.ReturnLogisticsCompany = input.LogisticsCompany;
            afterSale.ReturnLogisticsNo = input.LogisticsNo;
            afterSale.ReturnTime = DateTime.Now;
        }
        // FindAsync includes OrderGoods.Order, which this branch needs to reach the line's refund
        // total and the total order id.
        if (input.Status == AfterSaleStatus.Refunded)
        {
            afterSale.OrderGoods.RefundAmount += afterSale.RefundMoney;
            await commissionManager.SetStatusAsync(afterSale.OrderGoods.Order.TotalOrderId, CommissionStatus.Cancelled);
        }
        await db.SaveChangesAsync();
        return new AfterSaleStatusChangeResponseDto { Id = afterSale.Id, Status = afterSale.Status };
    }

    public async Task<AfterSaleTypeResponseDto> GetAfterSaleTypeAsync(AfterSaleTypeRequestDto input) =>
        new() { Types = AllowedTypes(await FindLineAsync(input.OrderGoodsId)) };

    public async Task<List<AfterSaleGoodsStatusResponseDto>> GetAfterSaleGoodsStatusAsync(AfterSaleGoodsStatusRequestDto input)
    {
        // FindLineAsync already limits the order to Paid through Completed, so any status other
        // than Paid means the goods were sent.
        var shipped = (await FindLineAsync(input.OrderGoodsId)).Order.Status != OrderStatus.Paid;
        var statuses = new List<AfterSaleGoodsStatusResponseDto> { new() { Status = AfterSaleGoodsStatus.NotReceived, Name = "未收到货" } };
        if (shipped) statuses.Add(new() { Status = AfterSaleGoodsStatus.Received, Name = "已收到货" });
        return statuses;
    }

    public Task<List<AfterSalesReasonResponseDto>> GetAfterSalesReasonAsync(AfterSalesReasonRequestDto input) =>
        Task.FromResult(Reasons[input.Type].Select(x => new AfterSalesReasonResponseDto { Reason = x }).ToList());

    /// <summary>A line of the caller's paid order.</summary>
    private async Task<ShopOrderGoods> FindLineAsync(Guid orderGoodsId) =>
        await db.OrderGoods.Include(x => x.Order).FirstOrDefaultAsync(x => x.Id == orderGoodsId && x.Order.UserId == currentUser.Id
            && x.Order.Status >= OrderStatus.Paid && x.Order.Status <= OrderStatus.Completed) ?? throw new UserFriendlyException("订单商品不存在或未支付");

    /// <summary>
    /// The caller's own order is tried first. Only when none is found may a merchant load anyone's,
    /// so a customer asking for someone else's order gets the same not-found error.
    /// </summary>
    private async Task<ShopAfterSalesOrder> FindAsync(Guid id) =>
        await db.AfterSalesOrders.Include(x => x.OrderGoods.Order).FirstOrDefaultAsync(x => x.Id == id && x.UserId == currentUser.Id)
        ?? (await merchant.IsMerchantAsync() ? await db.AfterSalesOrders.Include(x => x.OrderGoods.Order).FirstOrDefaultAsync(x => x.Id == id) : null)
        ?? throw new UserFriendlyException("售后单不存在");

    /// <summary>
    /// A paid but unshipped order allows only a refund; the later statuses also allow return and
    /// refund.
    /// </summary>
    private static List<AfterSaleType> AllowedTypes(ShopOrderGoods line) =>
        line.Order.Status == OrderStatus.Paid ? [AfterSaleType.RefundOnly] : [AfterSaleType.RefundOnly, AfterSaleType.ReturnAndRefund];

    /// <summary>Price × quantity, no more than what was paid for the line (its discount off) less what its refunded and open after-sales orders take back.</summary>
    private async Task<decimal> RefundMoneyAsync(ShopOrderGoods line, int quantity)
    {
        // Example: price 50, line quantity 3 and discount 30 mean 120 was paid, and an earlier
        // pending order took 50. A request for 2 then gives min(100, 150 − 30 − 50) = 70. Refused
        // orders are left out, so their money can be claimed again.
        if (quantity <= 0 || quantity > line.Quantity) throw new UserFriendlyException("退款数量无效");
        var taken = (await db.AfterSalesOrders.Where(x => x.OrderGoodsId == line.Id && x.Status != AfterSaleStatus.Refused).Select(x => x.RefundMoney).ToListAsync()).Sum();
        return Math.Min(line.Price * quantity, line.Price * line.Quantity - line.DiscountAmount - taken);
    }
}
