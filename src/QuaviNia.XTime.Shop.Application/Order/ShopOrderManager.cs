/*
 * Holds the sub-order status rules that the customer and admin services share, and keeps each
 * total order in step with its sub-orders. ChangeStatusAsync checks a move and gives stock back on
 * cancel or close. It then recomputes the total through SyncTotal, and releases the coupon or
 * settles commission when the total as a whole ends up cancelled, closed or completed. Callers
 * must load orders through Orders so that Goods and the sibling sub-orders are present, and must
 * save afterward.
 */
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Coupon;
using QuaviNia.XTime.Shop.Distribution;
using QuaviNia.XTime.Shop.Entities;
using Volo.Abp;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Shop.Order;

/// <summary>The order state rules that the customer's and the admin's order services share.</summary>
public class ShopOrderManager(ShopDbContext db, ShopCouponManager couponManager, DistributionCommissionManager commissionManager) : ITransientDependency
{
    public IQueryable<ShopTotalOrder> TotalOrders => db.TotalOrders.Include(x => x.Orders).ThenInclude(x => x.Goods);

    public IQueryable<ShopOrder> Orders => db.Orders.Include(x => x.Goods).Include(x => x.TotalOrder.Orders);

    /// <summary>
    /// Only these four moves are allowed; staying in the same status is refused as well.
    /// </summary>
    public static bool CanChange(OrderStatus from, OrderStatus to) => (from, to) switch
    {
        (OrderStatus.WaitPay, OrderStatus.Cancelled or OrderStatus.Closed) => true,
        (OrderStatus.Paid, OrderStatus.Shipped) or (OrderStatus.Shipped, OrderStatus.Completed) => true,
        _ => false
    };

    /// <summary>Moves a sub-order to a status the rules allow; a cancelled or closed order gives its stock back.</summary>
    public async Task ChangeStatusAsync(ShopOrder order, OrderStatus status)
    {
        if (!CanChange(order.Status, status)) throw new UserFriendlyException("当前订单状态不允许此操作");
        order.Status = status;
        if (status is OrderStatus.Cancelled or OrderStatus.Closed)
        {
            foreach (var line in order.Goods)
            {
                // A line whose SKU is not found is skipped.
                var sku = await db.GoodsSkus.FindAsync(line.SkuId);
                if (sku != null) sku.Stock += line.Quantity;
            }
        }
        // The new status is used only when no live sub-order remains.
        SyncTotal(order.TotalOrder, status);
        // SyncTotal sets a cancelled or closed status only when no sub-order is live, so the
        // coupon is released with the last such sub-order, not the first.
        if (order.TotalOrder.Status is OrderStatus.Cancelled or OrderStatus.Closed) await couponManager.ReleaseAsync(order.TotalOrderId);
        if (order.TotalOrder.Status == OrderStatus.Completed) await commissionManager.SetStatusAsync(order.TotalOrderId, CommissionStatus.Settled);
    }

    /// <summary>The total order follows its least advanced live sub-order, and its amount their sum.</summary>
    public static void SyncTotal(ShopTotalOrder total, OrderStatus whenNoneLive)
    {
        // Statuses ordered below Cancelled count as live. Example: sub-orders at Shipped 40,
        // Completed 60 and Cancelled 25 give an amount of 100. When none are live, the amount is
        // left as it was.
        var live = total.Orders.Where(x => x.Status < OrderStatus.Cancelled).ToList();
        if (live.Count == 0)
        {
            total.Status = whenNoneLive;
            return;
        }
        total.Status = live.Min(x => x.Status);
        total.TotalAmount = live.Sum(x => x.Amount);
    }

    public async Task MarkPaidAsync(ShopTotalOrder total)
    {
        // Only sub-orders still awaiting payment become Paid, and nothing is saved here.
        await commissionManager.CreateAsync(total);
        total.Status = OrderStatus.Paid;
        total.PayTime = DateTime.Now;
        total.Orders.Where(x => x.Status == OrderStatus.WaitPay).ToList().ForEach(x => x.Status = OrderStatus.Paid);
    }
}
