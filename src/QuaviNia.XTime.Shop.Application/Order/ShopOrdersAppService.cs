/*
 * The customer side of ordering: previewing and placing orders, paying, handling the payment
 * callback, and changing, listing or deleting the caller's own orders. One request becomes a total
 * order with one sub-order per supplier. BuildOrdersAsync prices the lines, checks stock and
 * applies the coupon, and the create path then numbers the sub-orders and takes the stock.
 * PayAsync stores a trade number that OrderPayCallbackFunctionAsync later matches and confirms
 * with the provider before calling MarkPaidAsync. Status changes go through ShopOrderManager so
 * the total, stock, coupon and commission stay in step.
 */
using System.Security.Cryptography;
using System.Text;
using Mapster;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using QuaviNia.Payment;
using QuaviNia.XTime.Shop.Coupon;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Order;
using QuaviNia.XTime.Shop.Shop.Dto;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.Shop;

public class ShopOrdersAppService(ShopDbContext db, ICurrentUser currentUser, ShopOrderManager orderManager, ShopCouponManager couponManager, PaymentStandIn payment,
    IHttpContextAccessor httpContextAccessor, IConfiguration configuration) : ApplicationService, IShopOrdersAppService
{
    /// <summary>
    /// Every customer lookup goes through this query, so other users' totals are not found.
    /// </summary>
    private IQueryable<ShopTotalOrder> MyTotalOrders => orderManager.TotalOrders.Where(x => x.UserId == currentUser.Id);

    public async Task<PagedResultDto<TotalOrdersPageResponseDto>> GetTotalOrdersPageFunctionAsync(TotalOrdersPageRequestDto input) =>
        await MyTotalOrders.WhereIf(input.Status.HasValue, x => x.Status == input.Status).OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<ShopTotalOrder, TotalOrdersPageResponseDto>(input);

    public async Task<List<GetOrdersStatusCountResponseDto>> GetTotalOrdersStatusCountFunctionAsync(GetOrdersStatusCountRequestDto input)
    {
        var counts = await db.TotalOrders.Where(x => x.UserId == currentUser.Id).GroupBy(x => x.Status)
            .Select(g => new { g.Key, Count = g.Count() }).ToListAsync();
        // Returns one entry for every status value, with zero where the caller has no orders.
        return Enum.GetValues<OrderStatus>().Select(s => new GetOrdersStatusCountResponseDto
        {
            Status = s, Count = counts.FirstOrDefault(c => c.Key == s)?.Count ?? 0
        }).ToList();
    }

    public async Task<UpdateShopOrderStatusResponseDto> UpdateTotalOrderStatusFunctionAsync(Guid totalOrderId, UpdateShopOrderStatusRequestDto input)
    {
        var total = await FindTotalAsync(totalOrderId);
        // Customers may only cancel or complete.
        CheckCustomerStatus(input.Status);
        // The list is copied before statuses change. Every sub-order below the target must be able
        // to make the move. The first one that cannot throws before the save, so nothing changes.
        // Completing therefore needs every sub-order below Completed to be Shipped.
        foreach (var order in total.Orders.Where(x => x.Status < input.Status).ToList())
        {
            await orderManager.ChangeStatusAsync(order, input.Status);
        }
        await db.SaveChangesAsync();
        return new UpdateShopOrderStatusResponseDto { Id = total.Id, Status = total.Status };
    }

    public async Task<UpdateShopOrderStatusResponseDto> UpdateOrderStatusFunctionAsync(Guid orderId, UpdateShopOrderStatusRequestDto input)
    {
        var order = await orderManager.Orders.FirstOrDefaultAsync(x => x.Id == orderId && x.UserId == currentUser.Id)
            ?? throw new UserFriendlyException("订单不存在");
        CheckCustomerStatus(input.Status);
        await orderManager.ChangeStatusAsync(order, input.Status);
        await db.SaveChangesAsync();
        return new UpdateShopOrderStatusResponseDto { Id = order.Id, Status = order.Status };
    }

    public async Task UpdateTotalOrderAddressFunctionAsync(Guid totalOrderId, UpdateOrderAddressAppRequestDto input)
    {
        var total = await FindTotalAsync(totalOrderId);
        // Blocked once the total is past Paid or any sub-order is shipped or completed. Otherwise
        // the new address is copied to the total and to every sub-order.
        if (total.Status > OrderStatus.Paid || total.Orders.Any(x => x.Status is OrderStatus.Shipped or OrderStatus.Completed))
            throw new UserFriendlyException("订单已发货，不能修改地址");
        input.Adapt(total);
        total.Orders.ForEach(x => input.Adapt(x));
        await db.SaveChangesAsync();
    }

    public async Task<GetTotalOrderInfoResponseDto> GetTotalOrderFunctionAsync(Guid totalOrderId, bool isCurrentUser) =>
        (await (isCurrentUser ? MyTotalOrders : orderManager.TotalOrders).FirstOrDefaultAsync(x => x.Id == totalOrderId)
            ?? throw new UserFriendlyException("订单不存在")).Adapt<GetTotalOrderInfoResponseDto>();

    public async Task DeleteTotalOrdersFunctionAsync(Guid totalOrderId)
    {
        var total = await FindTotalAsync(totalOrderId);
        // Only totals at Completed or a later status can be removed.
        if (total.Status < OrderStatus.Completed) throw new UserFriendlyException("只能删除已完成或已取消的订单");
        db.TotalOrders.Remove(total);
        await db.SaveChangesAsync();
    }

    public async Task<CreateShopOrderResponseDto> CreateOrderFunctionAsync(CreateShopOrderRequestDto input)
    {
        if (string.IsNullOrWhiteSpace(input.ReceiverName) || string.IsNullOrWhiteSpace(input.ReceiverPhone) || string.IsNullOrWhiteSpace(input.Address))
            throw new UserFriendlyException("收货地址不能为空");
        // The id is made first because BuildOrdersAsync passes it to the coupon.
        var totalOrderId = Guid.NewGuid();
        var orders = await BuildOrdersAsync(input, totalOrderId);
        // The order number is local time to the millisecond plus a random value from 1000 to 9998.
        var total = new ShopTotalOrder
        {
            Id = totalOrderId, UserId = currentUser.Id.Value, OrderNo = $"{DateTime.Now:yyyyMMddHHmmssfff}{Random.Shared.Next(1000, 9999)}",
            Orders = orders, TotalAmount = orders.Sum(x => x.Amount)
        };
        input.Adapt(total);
        for (var i = 0; i < orders.Count; i++)
        {
            input.Adapt(orders[i]);
            // Sub-orders append a two-digit index, so the second sub-order ends in 02.
            orders[i].OrderNo = $"{total.OrderNo}{i + 1:D2}";
            // BuildOrdersAsync already checked stock and loaded these SKUs. FindAsync returns the
            // tracked entity, and the decrease is saved together with the order.
            foreach (var line in orders[i].Goods)
            {
                (await db.GoodsSkus.FindAsync(line.SkuId)).Stock -= line.Quantity;
            }
        }
        db.TotalOrders.Add(total);
        await db.SaveChangesAsync();
        return total.Adapt<CreateShopOrderResponseDto>();
    }

    public async Task<ShopOrderResponseDto> CreateTotalOrderPayFunctionAsync(CreateOrderListPayRequestDto input) =>
        await PayAsync(input.TotalOrderId, input.AppId, new ShopOrderResponseDto());

    public async Task<GetTotalOrderResponseDto> GetTotalOrderFunctionAsync(GetTotalOrderRequestDto input)
    {
        // Uses the same pricing as creation, with an empty total id and no save here.
        var orders = await BuildOrdersAsync(input, Guid.Empty);
        return new GetTotalOrderResponseDto { Orders = orders.Adapt<List<SubOrderDto>>(), TotalAmount = orders.Sum(x => x.Amount) };
    }

    /// <summary>
    /// Uses a fixed app id.
    /// </summary>
    public async Task<TotalOrderResponseDto> TotalOrderFunctionAsync(TotalOrderRequestDto input) =>
        await PayAsync(input.TotalOrderId, "wx", new TotalOrderResponseDto());

    public async Task<GetTotalOrderPaymentStatusResponseDto> GetTotalOrderPaymentStatusFunctionAsync(GetTotalOrderPaymentStatusRequestDto input)
    {
        var total = await FindTotalAsync(input.TotalOrderId);
        // IsPaid follows PayTime, which MarkPaidAsync sets.
        return new GetTotalOrderPaymentStatusResponseDto { TotalOrderId = total.Id, Status = total.Status, IsPaid = total.PayTime.HasValue };
    }

    public async Task<OrderPayCallbackResponseDto> OrderPayCallbackFunctionAsync(string appId)
    {
        var tradeNo = await httpContextAccessor.ReadTradeNoAsync();
        var total = await orderManager.TotalOrders.FirstOrDefaultAsync(x => x.TradeNo == tradeNo && x.PayAppId == appId);
        // The callback alone does not mark payment: the provider is queried for the trade. A
        // missing total, a null answer or an unpaid trade returns the not-paid message.
        if (total == null || payment.Query(appId, tradeNo)?.Paid != true) return new OrderPayCallbackResponseDto { Message = "订单未支付" };
        // Only a total still awaiting payment is marked, so a repeated callback changes nothing
        // and still answers success.
        if (total.Status == OrderStatus.WaitPay)
        {
            await orderManager.MarkPaidAsync(total);
            await db.SaveChangesAsync();
        }
        return new OrderPayCallbackResponseDto { Success = true, Message = "SUCCESS" };
    }

    public Task<string> OrderSignGenerateFunctionAsync(ShopOrderSignGenerateRequestDto input)
    {
        // Parameters are sorted by key with ordinal comparison and joined as key=value with &; for
        // example, b=2 and a=1 give a=1&b=2. The HMAC-SHA256 uses the configured Shop:SignKey, and
        // the result is returned as uppercase hex.
        var text = string.Join("&", input.Parameters.OrderBy(x => x.Key, StringComparer.Ordinal).Select(x => $"{x.Key}={x.Value}"));
        using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(configuration["Shop:SignKey"]));
        return Task.FromResult(Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))));
    }

    private async Task<ShopTotalOrder> FindTotalAsync(Guid id) =>
        await MyTotalOrders.FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("订单不存在");

    private static void CheckCustomerStatus(OrderStatus status)
    {
        if (status is not (OrderStatus.Cancelled or OrderStatus.Completed)) throw new UserFriendlyException("当前订单状态不允许此操作");
    }

    /// <summary>Prices the lines from their SKUs, or the relay's price where the named relay sells the SKU, less the coupon named, one sub-order per supplier; unlisted goods or short stock are refused.</summary>
    private async Task<List<ShopOrder>> BuildOrdersAsync(GetTotalOrderRequestDto input, Guid totalOrderId)
    {
        // A relay id, when given, must name a public, enabled relay.
        var relay = input.GroupSolitaireId.HasValue ? await db.GroupSolitaires.Include(x => x.Skus)
            .FirstOrDefaultAsync(x => x.Id == input.GroupSolitaireId && x.IsPublic && x.Status == EnableStatus.Enabled) ?? throw new UserFriendlyException("接力拼不存在或未发布") : null;
        // Lines for the same SKU are merged first, so 1 and 2 of one SKU become 3, and the
        // quantity and stock checks see the sum.
        var lines = input.Lines.GroupBy(x => x.SkuId).Select(g => new OrderLineDto { SkuId = g.Key, Quantity = g.Sum(x => x.Quantity) }).ToList();
        if (lines.Count == 0 || lines.Any(x => x.Quantity <= 0)) throw new UserFriendlyException("请选择商品和数量");
        var ids = lines.Select(x => x.SkuId).ToList();
        // Only SKUs of listed goods are loaded; any requested SKU not found rejects the whole
        // request.
        var skus = await db.GoodsSkus.Include(x => x.Goods).Where(x => ids.Contains(x.Id) && x.Goods.Status == GoodsStatus.Listed).ToListAsync();
        var priced = lines.Select(line =>
        {
            var sku = skus.FirstOrDefault(x => x.Id == line.SkuId) ?? throw new UserFriendlyException("商品不存在或已下架");
            if (sku.Stock < line.Quantity) throw new UserFriendlyException($"{sku.Goods.Name} 库存不足");
            // The price is the relay's price for this SKU when the relay lists it, otherwise the
            // SKU's own price.
            return (sku.Goods.SupplierId, Line: new ShopOrderGoods
            {
                Id = Guid.NewGuid(), GoodsId = sku.GoodsId, SkuId = sku.Id, GoodsName = sku.Goods.Name, SpecName = sku.SpecName,
                Price = relay?.Skus.FirstOrDefault(x => x.SkuId == sku.Id)?.Price ?? sku.Price, Quantity = line.Quantity
            });
        }).ToList();
        if (input.UserCouponId.HasValue)
        {
            // The coupon call sees every line across suppliers before grouping.
            await couponManager.UseAsync(currentUser.Id.Value, input.UserCouponId.Value, totalOrderId, priced.Select(x => x.Line).ToList());
        }
        // Each sub-order's amount subtracts each line's DiscountAmount. Example: one supplier with
        // lines of 2 × 30 with a discount of 10, plus 1 × 20, gives Amount 70.
        return priced.GroupBy(x => x.SupplierId).Select(g => new ShopOrder
        {
            Id = Guid.NewGuid(), UserId = currentUser.Id.Value, SupplierId = g.Key, Amount = g.Sum(x => x.Line.Price * x.Line.Quantity - x.Line.DiscountAmount),
            Goods = g.Select(x => x.Line).ToList()
        }).ToList();
    }

    /// <summary>Sends the total order to the payment provider and answers the payment details.</summary>
    private async Task<T> PayAsync<T>(Guid totalOrderId, string appId, T result) where T : ShopOrderResponseDto
    {
        var total = await FindTotalAsync(totalOrderId);
        // Only an unpaid total can be sent for payment.
        if (total.Status != OrderStatus.WaitPay) throw new UserFriendlyException("订单状态不允许支付");
        var trade = payment.CreateTrade(appId, total.TotalAmount, total.OrderNo);
        // The callback matches on PayAppId and TradeNo. Calling again creates a new trade and
        // replaces both, so a callback for the older trade no longer finds the total.
        total.PayAppId = appId;
        total.TradeNo = trade.TradeNo;
        // Saved before answering, so that the callback can find the trade.
        await db.SaveChangesAsync();
        result.TotalOrderId = total.Id;
        result.AppId = appId;
        result.TradeNo = trade.TradeNo;
        result.PrepayId = trade.PrepayId;
        result.Amount = trade.Amount;
        // Only sub-orders still awaiting payment are listed.
        result.Orders = total.Orders.Where(x => x.Status == OrderStatus.WaitPay).Adapt<List<SubOrderDto>>();
        return result;
    }
}
