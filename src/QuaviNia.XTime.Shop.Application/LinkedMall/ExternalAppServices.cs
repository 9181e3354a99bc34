/*
 * Connects the shop to two outside services and keeps local records of what they return.
 * BfAccountAdminService opens payment accounts with the account provider and stores each as a
 * BfAccount keyed by RegisterId; query, notify and modify calls find that row and copy the
 * provider's answer onto it. ShopLinkedMallAdminAppService passes catalog lookups through to the
 * mall service and applies incoming order notices to LinkedMallOrder rows.
 * ShopLinkedMallAppService creates mall orders and records them locally as CREATED, and it moves
 * PAID orders to CONFIRMED.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.BaoFu.Payment;
using QuaviNia.BaoFu.Payment.Dtos;
using QuaviNia.LinkedMall;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.LinkedMall.Dto.Admin;
using QuaviNia.XTime.Shop.Service.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.LinkedMall;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Service.Admin
{
    public class BfAccountAdminService(ShopDbContext db, BaoFuStandIn baoFu) : ApplicationService, IBfAccountAdminService
    {
        public async Task<BfAccountCreateResponseDto> OpenAsync(BfAccountCreateRequestDto input)
        {
            // Merchant name and phone are the only required fields; either one blank throws before
            // anything is created.
            if (string.IsNullOrWhiteSpace(input.MerchantName) || string.IsNullOrWhiteSpace(input.Phone)) throw new UserFriendlyException("请填写商户名称和电话");
            // The entity gets a new Id and a new RegisterId, and then the input is mapped onto it.
            // The RegisterId is the key that the provider calls, the notify callback and FindAsync
            // all use.
            var account = input.Adapt(new BfAccount { Id = Guid.NewGuid(), RegisterId = Guid.NewGuid() });
            // The provider's registration reply is mapped onto the same account before it is
            // added, so the fields it returns are stored by the single save below.
            baoFu.Register(account.RegisterId).Adapt(account);
            db.BfAccounts.Add(account);
            await db.SaveChangesAsync();
            return account.Adapt<BfAccountCreateResponseDto>();
        }

        /// <summary>
        /// The register id arrives as text; anything that is not a GUID throws. Otherwise this runs
        /// the same refresh as QueryAsync and drops its result.
        /// </summary>
        public async Task OpenNotifyAsync(string registerId) =>
            await QueryAsync(Guid.TryParse(registerId, out var id) ? id : throw new UserFriendlyException("注册编号无效"));

        public async Task<CreateAccountQueryResponseDto> QueryAsync(Guid registerId)
        {
            var account = await FindAsync(registerId);
            // The local row must exist first, because FindAsync throws otherwise. A null answer
            // from the provider also throws, and the row is left as it was.
            var result = baoFu.Query(registerId) ?? throw new UserFriendlyException("宝付无此开户申请");
            result.Adapt(account);
            await db.SaveChangesAsync();
            return result;
        }

        public async Task<AccountModifyResponseDto> ModifyAsync(BfAccountModifyRequestDto input)
        {
            var account = await FindAsync(input.RegisterId);
            var result = baoFu.Modify(input.RegisterId);
            // The account's fields are copied from the input only when the provider reports
            // Success. The provider's result is returned either way.
            if (result.Success) input.Adapt(account);
            await db.SaveChangesAsync();
            return result;
        }

        /// <summary>
        /// The merchant-name filter applies only to a non-blank value, and the newest applications
        /// come first.
        /// </summary>
        public async Task<PagedResultDto<BfAccountCreatePageResponseDto>> GetPageAsync(BfAccountCreatePageRequestDto input) =>
            await db.BfAccounts.WhereIf(!string.IsNullOrWhiteSpace(input.MerchantName), x => x.MerchantName.Contains(input.MerchantName))
                .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<BfAccount, BfAccountCreatePageResponseDto>(input);

        private async Task<BfAccount> FindAsync(Guid registerId) =>
            await db.BfAccounts.FirstOrDefaultAsync(x => x.RegisterId == registerId) ?? throw new UserFriendlyException("开户申请不存在");
    }
}

namespace QuaviNia.XTime.Shop.LinkedMall
{
    public class ShopLinkedMallAdminAppService(ShopDbContext db, LinkedMallStandIn mall) : ApplicationService, IShopLinkedMallAdminAppService
    {
        public Task<PagedResultDto<dynamic>> GetListDistributionItemWithoutCacheAsync(GetListDistributionItemWithoutCacheRequestDto input)
        {
            // The paging window and category go straight to the mall service, which returns both
            // the total and the items of that page.
            var (total, items) = mall.ListItems(input.SkipCount, input.MaxResultCount, input.CategoryId);
            return Task.FromResult(new PagedResultDto<dynamic>(total, items));
        }

        public Task<dynamic> GetMallCategoryListAsync() => Task.FromResult<dynamic>(mall.Categories());

        public Task<dynamic> GetMallGoodsDetailAsync(string lmItemId) => Task.FromResult<dynamic>(mall.Item(lmItemId));

        /// <summary>
        /// All four sync notices share ApplyAsync and are passed as
        /// SyncDistributionStatusRequestDto, so only the fields of that type are applied.
        /// </summary>
        public Task<DistributionResponseDto> SyncDistributionStatusAsync(SyncDistributionStatusRequestDto input) => ApplyAsync(input);

        public Task<DistributionResponseDto> SyncDistributionOrderInfoAsync(SyncDistributionOrderInfoRequestDto input) => ApplyAsync(input);

        public Task<DistributionResponseDto> SyncDistributionLogisticsInfoAsync(SyncDistributionLogisticsInfoRequestDto input) => ApplyAsync(input);

        public Task<DistributionResponseDto> SyncDistributionRefundInfoAsync(SyncDistributionRefundInfoRequestDto input) => ApplyAsync(input);

        public Task<DistributionResponseDto> DistributionItemChangeNotifyAsync(DistributionItemChangeNotifyRequestDto input)
        {
            // The price and stock change goes only to the mall service. Nothing is written to the
            // database, and the reply reports success every time.
            mall.ChangeSku(input.LmItemId, input.SkuId, input.Price, input.Stock);
            return Task.FromResult(new DistributionResponseDto { Success = true, Message = "SUCCESS" });
        }

        public async Task<PagedResultDto<string>> QueryDistributionBillDetailAsync(DistributionBillDetailRequestDto input)
        {
            // LinkedMallOrder is mapped to itself so the shared paging helper can be reused.
            var page = await db.LinkedMallOrders.OrderByDescending(x => x.CreationTime).ToPagedResultAsync<LinkedMallOrder, LinkedMallOrder>(input);
            // Each order becomes one comma-separated line. For example, trade T1, item I1, SKU S1,
            // quantity 2, amount 20 and status PAID gives "T1,I1,S1,2,20,PAID".
            return new PagedResultDto<string>(page.TotalCount, page.Items.Select(x => $"{x.DistributionTradeId},{x.LmItemId},{x.SkuId},{x.Quantity},{x.TotalAmount},{x.Status}").ToList());
        }

        /// <summary>Copies the notice's fields that are given onto the order it names.</summary>
        private async Task<DistributionResponseDto> ApplyAsync(SyncDistributionStatusRequestDto input)
        {
            var order = await db.LinkedMallOrders.FirstOrDefaultAsync(x => x.DistributionTradeId == input.DistributionTradeId);
            // An unknown trade id returns a normal reply without Success set; it does not throw.
            if (order == null) return new DistributionResponseDto { Message = "订单不存在" };
            // Each field is overwritten only when the notice carries a value, and a null keeps the
            // stored value. A status-only notice therefore leaves the logistics and refund fields
            // as they were.
            order.Status = input.Status ?? order.Status;
            order.LogisticsCompany = input.LogisticsCompany ?? order.LogisticsCompany;
            order.LogisticsNo = input.LogisticsNo ?? order.LogisticsNo;
            order.RefundStatus = input.RefundStatus ?? order.RefundStatus;
            await db.SaveChangesAsync();
            return new DistributionResponseDto { Success = true, Message = "SUCCESS" };
        }
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    public class ShopLinkedMallAppService(ShopDbContext db, LinkedMallStandIn mall) : ApplicationService, IShopLinkedMallAppService
    {
        public Task<dynamic> QueryChildDivisionCodeByIdAsync(string code) => Task.FromResult<dynamic>(mall.Divisions(code));

        public async Task<string> ApplyCreateDistributionOrderAsync(CreateDistributionOrderRequestDto input)
        {
            // The order is created with the mall service first. The distributionTradeId and
            // totalAmount in its reply are read by key and cast, and the local row starts as
            // CREATED.
            var order = mall.CreateOrder(input.LmItemId, input.SkuId, input.Quantity);
            db.LinkedMallOrders.Add(new LinkedMallOrder
            {
                Id = Guid.NewGuid(), DistributionTradeId = (string)order["distributionTradeId"], LmItemId = input.LmItemId, SkuId = input.SkuId,
                Quantity = input.Quantity, TotalAmount = (decimal)order["totalAmount"], Status = "CREATED"
            });
            await db.SaveChangesAsync();
            // The trade id returned is the mall's id, which the sync notices and
            // ConfirmDisburse4DistributionAsync later use to find this row.
            return (string)order["distributionTradeId"];
        }

        /// <summary>
        /// The mall's order list is paged in memory by ToPagedResult.
        /// </summary>
        public Task<dynamic> QueryOrderList4DistributionAsync(QueryOrderList4DistributionRequestDto input) =>
            Task.FromResult<dynamic>(mall.Orders().ToPagedResult(input));

        public async Task<string> ConfirmDisburse4DistributionAsync(string distributionTradeId)
        {
            // Only a PAID order can be confirmed. An unknown id, or an order in any other status
            // such as CREATED or CONFIRMED, throws the same error.
            var order = await db.LinkedMallOrders.FirstOrDefaultAsync(x => x.DistributionTradeId == distributionTradeId && x.Status == "PAID")
                ?? throw new UserFriendlyException("订单不存在或未支付");
            // After this, a second call for the same order fails the PAID filter above.
            order.Status = "CONFIRMED";
            await db.SaveChangesAsync();
            return "SUCCESS";
        }

        /// <summary>
        /// Returns the mall service's rendered result for the item, SKU and quantity as JSON text;
        /// nothing is stored.
        /// </summary>
        public Task<string> RenderDistributionOrderAsync(CreateDistributionOrderRequestDto input) =>
            Task.FromResult(mall.Render(input.LmItemId, input.SkuId, input.Quantity).ToJsonString());
    }
}
