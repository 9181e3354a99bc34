/*
 * Holds shapes and service contracts for two outside systems: account opening with a payment
 * provider, and a distribution mall for goods, orders and notices. The account DTOs build by
 * inheritance from create to modify to page row, adding a register id and then state and contract
 * details. On the mall side, pull calls return dynamic results, and notice sync calls answer with
 * a success flag and message. Customer calls create, render, confirm and list distribution orders.
 * The interfaces derive from ABP's IApplicationService, marking them as application services.
 */
using Microsoft.AspNetCore.Mvc;
using QuaviNia.BaoFu.Payment.Dtos;
using QuaviNia.XTime.Shop.LinkedMall.Dto.Admin;
using QuaviNia.XTime.Shop.Service.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.LinkedMall;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Service.Dto.Admin
{
    public class BfAccountCreateRequestDto
    {
        public string MerchantName { get; set; }
        public string LegalPerson { get; set; }
        public string Phone { get; set; }
        public string BankCardNo { get; set; }
    }

    public class BfAccountModifyRequestDto : BfAccountCreateRequestDto
    {
        /// <summary>
        /// RegisterId is a Guid, matching QueryAsync, while OpenNotifyAsync takes its register id
        /// as a string.
        /// </summary>
        public Guid RegisterId { get; set; }
    }

    public class BfAccountCreatePageResponseDto : BfAccountModifyRequestDto
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Opened is a bool and State a free string, so a page row reports both a flag and a text
        /// state.
        /// </summary>
        public bool Opened { get; set; }
        public string State { get; set; }
        public string ContractNo { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class BfAccountCreatePageRequestDto : PagedAndSortedResultRequestDto
    {
        public string MerchantName { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.LinkedMall.Dto.Admin
{
    public class GetListDistributionItemWithoutCacheRequestDto : PagedAndSortedResultRequestDto
    {
        /// <summary>
        /// CategoryId is nullable; left unset it binds to null.
        /// </summary>
        public int? CategoryId { get; set; }
    }

    /// <summary>A mall notice about an order (status, information, logistics or after-sale) or a goods SKU.</summary>
    public class SyncDistributionStatusRequestDto
    {
        /// <summary>
        /// The trade id is a string, the same type ConfirmDisburse4DistributionAsync takes.
        /// </summary>
        public string DistributionTradeId { get; set; }
        public string Status { get; set; }
        public string LogisticsCompany { get; set; }
        public string LogisticsNo { get; set; }
        public string RefundStatus { get; set; }
    }

    /// <summary>
    /// These three notice types derive from the status notice without adding fields, so status,
    /// order, logistics and refund notices share one body.
    /// </summary>
    public class SyncDistributionOrderInfoRequestDto : SyncDistributionStatusRequestDto { }
    public class SyncDistributionLogisticsInfoRequestDto : SyncDistributionStatusRequestDto { }
    public class SyncDistributionRefundInfoRequestDto : SyncDistributionStatusRequestDto { }

    public class DistributionItemChangeNotifyRequestDto
    {
        /// <summary>
        /// Mall item and SKU ids are strings here, unlike the Guid SKU ids used by local orders.
        /// </summary>
        public string LmItemId { get; set; }
        public string SkuId { get; set; }
        public decimal Price { get; set; }
        public int Stock { get; set; }
    }

    /// <summary>
    /// Each of the five sync and notify methods answers with this flag and message pair.
    /// </summary>
    public class DistributionResponseDto
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class DistributionBillDetailRequestDto : PagedAndSortedResultRequestDto { }
}

namespace QuaviNia.XTime.Shop.Shop.Dto.LinkedMall
{
    public class CreateDistributionOrderRequestDto
    {
        public string LmItemId { get; set; }
        public string SkuId { get; set; }
        public int Quantity { get; set; }
    }

    public class QueryOrderList4DistributionRequestDto : PagedAndSortedResultRequestDto { }
}

namespace QuaviNia.XTime.Shop.Service.Admin
{
    public interface IBfAccountAdminService : IApplicationService
    {
        Task<BfAccountCreateResponseDto> OpenAsync(BfAccountCreateRequestDto input);
        Task OpenNotifyAsync(string registerId);
        Task<CreateAccountQueryResponseDto> QueryAsync(Guid registerId);
        Task<AccountModifyResponseDto> ModifyAsync(BfAccountModifyRequestDto input);
        Task<PagedResultDto<BfAccountCreatePageResponseDto>> GetPageAsync(BfAccountCreatePageRequestDto input);
    }
}

namespace QuaviNia.XTime.Shop.LinkedMall
{
    public interface IShopLinkedMallAdminAppService : IApplicationService
    {
        /// <summary>
        /// Results are dynamic, so the mall's payload passes through untyped and callers read its
        /// members at run time.
        /// </summary>
        Task<PagedResultDto<dynamic>> GetListDistributionItemWithoutCacheAsync(GetListDistributionItemWithoutCacheRequestDto input);
        Task<dynamic> GetMallCategoryListAsync();
        Task<dynamic> GetMallGoodsDetailAsync(string lmItemId);
        Task<DistributionResponseDto> SyncDistributionStatusAsync(SyncDistributionStatusRequestDto input);
        Task<DistributionResponseDto> SyncDistributionOrderInfoAsync(SyncDistributionOrderInfoRequestDto input);
        Task<DistributionResponseDto> SyncDistributionLogisticsInfoAsync(SyncDistributionLogisticsInfoRequestDto input);
        Task<DistributionResponseDto> SyncDistributionRefundInfoAsync(SyncDistributionRefundInfoRequestDto input);
        Task<DistributionResponseDto> DistributionItemChangeNotifyAsync(DistributionItemChangeNotifyRequestDto input);
        /// <summary>
        /// Bill detail pages come back as plain strings.
        /// </summary>
        Task<PagedResultDto<string>> QueryDistributionBillDetailAsync(DistributionBillDetailRequestDto input);
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    public interface IShopLinkedMallAppService : IApplicationService
    {
        Task<dynamic> QueryChildDivisionCodeByIdAsync(string code);
        /// <summary>
        /// Applying, confirming and rendering return strings, and the order list returns dynamic,
        /// so mall results pass through without typed DTOs.
        /// </summary>
        Task<string> ApplyCreateDistributionOrderAsync(CreateDistributionOrderRequestDto input);
        Task<dynamic> QueryOrderList4DistributionAsync(QueryOrderList4DistributionRequestDto input);
        Task<string> ConfirmDisburse4DistributionAsync(string distributionTradeId);
        /// <summary>
        /// Rendering takes the same body as applying to create an order.
        /// </summary>
        Task<string> RenderDistributionOrderAsync(CreateDistributionOrderRequestDto input);
    }
}
