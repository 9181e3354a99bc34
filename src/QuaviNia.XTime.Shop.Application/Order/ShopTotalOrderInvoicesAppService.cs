/*
 * Lets a shopper request invoices against a paid total order, edit or cancel them while pending,
 * and list or view their own, while a merchant moves pending invoices to issued or refused.
 * InvoiceAmountAsync caps each request. It subtracts refunds and every pending or issued invoice
 * from the order total, so refused and cancelled invoices free their amount again. Create and the
 * amount query both go through it, so they agree on what can still be invoiced.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Order;
using QuaviNia.XTime.Shop.Shop.Dto.ShopTotalOrderInvoice;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.Shop;

public class ShopTotalOrderInvoicesAppService(ShopDbContext db, ICurrentUser currentUser, CurrentMerchant merchant)
    : ApplicationService, IShopTotalOrderInvoicesAppService
{
    public async Task<ShopTotalOrderInvoiceResponseDto> ShopTotalOrderInvoiceAsync(ShopTotalOrderInvoiceRequestDto input)
    {
        if (string.IsNullOrWhiteSpace(input.Title) || string.IsNullOrWhiteSpace(input.TaxNumber)) throw new UserFriendlyException("发票抬头和税号不能为空");
        // The check short-circuits, so a zero or negative amount is rejected without loading the
        // order; otherwise the order must be the caller's and paid. Example: total 100, refunds 20
        // and 30 already pending means up to 50 is accepted.
        if (input.Amount <= 0 || input.Amount > await InvoiceAmountAsync(input.TotalOrderId)) throw new UserFriendlyException("开票金额超出可开票金额");
        var invoice = input.Adapt<ShopTotalOrderInvoice>();
        invoice.Id = Guid.NewGuid();
        // Reading Value needs a signed-in caller; an anonymous call throws here.
        invoice.UserId = currentUser.Id.Value;
        db.TotalOrderInvoices.Add(invoice);
        await db.SaveChangesAsync();
        return invoice.Adapt<ShopTotalOrderInvoiceResponseDto>();
    }

    public async Task<ShopTotalOrderInvoiceAmountResponseDto> ShopTotalOrderInvoiceAmountAsync(ShopTotalOrderInvoiceAmountRequestDto input) =>
        new() { TotalOrderId = input.TotalOrderId, InvoiceAmount = await InvoiceAmountAsync(input.TotalOrderId) };

    public async Task<UpdateShopTotalOrderInvoiceResponseDto> UpdateShopTotalOrderInvoiceAsync(Guid id, UpdateShopTotalOrderInvoiceRequestDto input)
    {
        var invoice = await FindAsync(id, false);
        // Issued, refused and cancelled invoices can't be edited, so cancelling is one-way.
        if (invoice.Status != InvoiceStatus.Pending) throw new UserFriendlyException("只能修改待审核的发票");
        if (input.Cancel) invoice.Status = InvoiceStatus.Cancelled;
        // A blank title or tax number keeps the stored value, and both still apply when the same
        // request cancels.
        invoice.Title = string.IsNullOrWhiteSpace(input.Title) ? invoice.Title : input.Title;
        invoice.TaxNumber = string.IsNullOrWhiteSpace(input.TaxNumber) ? invoice.TaxNumber : input.TaxNumber;
        await db.SaveChangesAsync();
        return invoice.Adapt<UpdateShopTotalOrderInvoiceResponseDto>();
    }

    public async Task<UpdateShopTotalOrderInvoiceStatusResponseDto> UpdateShopTotalOrderInvoiceStatusAsync(Guid id, UpdateShopTotalOrderInvoiceStatusRequestDto input)
    {
        // Passing true skips the owner match, so only a caller that passes the merchant check
        // finds the invoice.
        var invoice = await FindAsync(id, true);
        // Only Pending may move, and only to Issued or Refused; Refused drops the amount out of
        // the invoiced sum.
        if (invoice.Status != InvoiceStatus.Pending || input.Status is not (InvoiceStatus.Issued or InvoiceStatus.Refused))
            throw new UserFriendlyException("当前发票状态不允许此操作");
        invoice.Status = input.Status;
        await db.SaveChangesAsync();
        return invoice.Adapt<UpdateShopTotalOrderInvoiceStatusResponseDto>();
    }

    public async Task<PagedResultDto<ShopTotalOrderInvoicePageResponseDto>> ShopTotalOrderInvoicePageAsync(ShopTotalOrderInvoicePageRequestDto input) =>
        await db.TotalOrderInvoices.Where(x => x.UserId == currentUser.Id).OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<ShopTotalOrderInvoice, ShopTotalOrderInvoicePageResponseDto>(input);

    public async Task<ShopTotalOrderInvoiceInfoResponseDto> ShopTotalOrderInvoiceInfoAsync(Guid id) =>
        (await FindAsync(id, false)).Adapt<ShopTotalOrderInvoiceInfoResponseDto>();

    /// <summary>The caller's invoice; the merchant reviewing reaches every invoice.</summary>
    private async Task<ShopTotalOrderInvoice> FindAsync(Guid id, bool review) =>
        await db.TotalOrderInvoices.FirstOrDefaultAsync(x => x.Id == id && (x.UserId == currentUser.Id && !review))
        ?? (review && await merchant.IsMerchantAsync() ? await db.TotalOrderInvoices.FindAsync(id) : null)
        ?? throw new UserFriendlyException("发票不存在");

    /// <summary>What the caller paid for the total order, less refunds, less invoices pending or issued.</summary>
    private async Task<decimal> InvoiceAmountAsync(Guid totalOrderId)
    {
        var total = await db.TotalOrders.Include(x => x.Orders).ThenInclude(x => x.Goods)
            .FirstOrDefaultAsync(x => x.Id == totalOrderId && x.UserId == currentUser.Id && x.PayTime != null) ?? throw new UserFriendlyException("订单不存在或未支付");
        // By the enum's values, at or below Issued means Pending or Issued.
        var invoiced = await db.TotalOrderInvoices.Where(x => x.TotalOrderId == totalOrderId && x.Status <= InvoiceStatus.Issued).SumAsync(x => x.Amount);
        // Refunds are summed across every goods line of every order in the total order.
        return total.TotalAmount - total.Orders.SelectMany(x => x.Goods).Sum(x => x.RefundAmount) - invoiced;
    }
}
