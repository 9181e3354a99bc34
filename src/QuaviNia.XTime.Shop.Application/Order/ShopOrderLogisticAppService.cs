/*
 * Answers tracking queries for the current customer from two sources: sub-orders the admin shipped
 * with a tracking number, and after-sales orders the customer shipped back. Both sources are
 * projected onto one DTO so the combined page can merge and sort them together.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Shop.Dto.Logistic;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.Shop;

/// <summary>Tracking records: the admin's shipment of each sub-order and the customer's return shipment of an after-sale.</summary>
public class ShopOrderLogisticAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IShopOrderLogisticAppService
{
    private IQueryable<ShopOrder> Shipped => db.Orders.Where(x => x.UserId == currentUser.Id && x.LogisticsNo != null);

    private IQueryable<GetLogisticsPageResponseDto> Shipments => Shipped
        .Select(x => new GetLogisticsPageResponseDto { Id = x.Id, OrderNo = x.OrderNo, LogisticsCompany = x.LogisticsCompany, LogisticsNo = x.LogisticsNo, ShipTime = x.ShipTime });

    /// <summary>
    /// For returns, the DTO's Id is the after-sales order id, and OrderNo holds AfterSaleNo.
    /// </summary>
    private IQueryable<GetLogisticsPageResponseDto> Returns => db.AfterSalesOrders.Where(x => x.UserId == currentUser.Id && x.ReturnLogisticsNo != null)
        .Select(x => new GetLogisticsPageResponseDto { Id = x.Id, OrderNo = x.AfterSaleNo, LogisticsCompany = x.ReturnLogisticsCompany, LogisticsNo = x.ReturnLogisticsNo, ShipTime = x.ReturnTime });

    public async Task<GetLogisticResponseDto> GetShopOrderLogistic(GetLogisticRequestDto input)
    {
        // At least one id is needed, and when both are given both filters apply. A total whose
        // sub-orders have no tracking number yet gives an empty list.
        if (input.TotalOrderId == null && input.OrderId == null) throw new UserFriendlyException("请指定订单");
        var shipments = await Shipped
            .WhereIf(input.TotalOrderId.HasValue, x => x.TotalOrderId == input.TotalOrderId)
            .WhereIf(input.OrderId.HasValue, x => x.Id == input.OrderId).ToListAsync();
        return new GetLogisticResponseDto { Logistics = shipments.Adapt<List<GetShopOrderLogisticResponseDto>>() };
    }

    public async Task<List<GetShopOrderLogisticResponseDto>> GetTotalOrderLogisticAsync(Guid id) =>
        (await GetShopOrderLogistic(new GetLogisticRequestDto { TotalOrderId = id })).Logistics;

    /// <summary>
    /// Only the caller's own after-sales orders that carry a return logistics number are found.
    /// </summary>
    public async Task<GetShopOrderLogisticResponseDto> GetAfterSaleOrderLogisticAsync(GetAfterSaleOrderLogisticRequestDto input) =>
        await Returns.FirstOrDefaultAsync(x => x.Id == input.AfterSaleOrderId) ?? throw new UserFriendlyException("售后单没有退货物流");

    /// <summary>
    /// Both sets are loaded in full, then merged, sorted by ship time and paged in memory.
    /// </summary>
    public async Task<PagedResultDto<GetLogisticsPageResponseDto>> GetLogisticsPageAsync(GetLogisticsPageRequestDto input) =>
        (await Shipments.ToListAsync()).Concat(await Returns.ToListAsync()).OrderByDescending(x => x.ShipTime).ToList().ToPagedResult(input);
}
