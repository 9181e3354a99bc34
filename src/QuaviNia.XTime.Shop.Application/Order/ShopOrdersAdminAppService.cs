/*
 * Admin operations on single sub-orders of any user: paged search, status, remark, price and
 * address changes, and closing. Orders are loaded through ShopOrderManager.Orders so that status
 * and price changes can recompute the parent total. Each change is saved through SaveAsync.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Order.Dto.Admin;
using QuaviNia.XTime.Shop.Shop;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Order;

public class ShopOrdersAdminAppService(ShopDbContext db, ShopOrderManager orderManager) : ApplicationService, IShopOrdersAdminAppService
{
    /// <summary>
    /// OrderNo matches as a substring, and each filter applies only when it is given.
    /// </summary>
    public async Task<PagedResultDto<OrdersPageResponseDto>> GetOrdersPageAsync(OrdersPageRequestDto input) =>
        await db.Orders.Include(x => x.Goods)
            .WhereIf(input.Status.HasValue, x => x.Status == input.Status)
            .WhereIf(!string.IsNullOrWhiteSpace(input.OrderNo), x => x.OrderNo.Contains(input.OrderNo))
            .WhereIf(input.UserId.HasValue, x => x.UserId == input.UserId)
            .OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<ShopOrder, OrdersPageResponseDto>(input);

    public async Task<OrderCreateUpdateResponseDto> UpdateOrderStatusAsync(Guid id, UpdateOrderStatusRequestDto input)
    {
        var order = await FindAsync(id);
        // Shipping needs both logistics fields, and the customer's tracking queries look for these
        // fields.
        if (input.Status == OrderStatus.Shipped)
        {
            if (string.IsNullOrWhiteSpace(input.LogisticsCompany) || string.IsNullOrWhiteSpace(input.LogisticsNo))
                throw new UserFriendlyException("请填写物流公司和物流单号");
            order.LogisticsCompany = input.LogisticsCompany;
            order.LogisticsNo = input.LogisticsNo;
            order.ShipTime = DateTime.Now;
        }
        // If the move is refused, the exception skips the save, so the logistics fields set above
        // are not stored.
        await orderManager.ChangeStatusAsync(order, input.Status);
        return await SaveAsync(order);
    }

    public async Task<OrderCreateUpdateResponseDto> UpdateOrderRemarkAsync(Guid id, UpdateOrderRemarkRequestDto input)
    {
        var order = await FindAsync(id);
        order.Remark = input.Remark;
        return await SaveAsync(order);
    }

    public async Task<OrderCreateUpdateResponseDto> UpdateOrderPriceAsync(Guid id, UpdateOrderPriceRequestDto input)
    {
        var order = await FindAsync(id);
        // The price can change only before payment, and the new amount rolls into the total.
        // Example: with sub-orders of 30 and 70, setting the 70 to 50 makes the total 80, which is
        // the amount payment is later created for.
        if (order.Status != OrderStatus.WaitPay || input.Amount < 0) throw new UserFriendlyException("只能修改待付款订单的价格");
        order.Amount = input.Amount;
        ShopOrderManager.SyncTotal(order.TotalOrder, order.Status);
        return await SaveAsync(order);
    }

    public async Task UpdateOrderAddressAsync(Guid id, UpdateOrderAddressRequestDto input)
    {
        var order = await FindAsync(id);
        // Copies the request onto this sub-order only, with no status check; the total order is
        // left as it was.
        input.Adapt(order);
        await SaveAsync(order);
    }

    public async Task<OrdersDto> GetOrderAsync(Guid id) => (await FindAsync(id)).Adapt<OrdersDto>();

    public async Task<string> CloseOrderAsync(Guid id)
    {
        var order = await FindAsync(id);
        // CanChange lets only an unpaid order close, and ChangeStatusAsync gives its stock back.
        await orderManager.ChangeStatusAsync(order, OrderStatus.Closed);
        await SaveAsync(order);
        return "订单已关闭";
    }

    /// <summary>
    /// This lookup has no user filter.
    /// </summary>
    private async Task<ShopOrder> FindAsync(Guid id) =>
        await orderManager.Orders.FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("订单不存在");

    private async Task<OrderCreateUpdateResponseDto> SaveAsync(ShopOrder order)
    {
        await db.SaveChangesAsync();
        return order.Adapt<OrderCreateUpdateResponseDto>();
    }
}
