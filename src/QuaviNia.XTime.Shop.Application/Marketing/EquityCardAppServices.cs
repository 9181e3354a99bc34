/*
 * Manages equity cards. Admins define equities and cards that list equities by id; users sign up
 * for enabled cards either through a payment trade or by redeeming a code; admins page, edit and
 * export the resulting records and code batches. A paid sign-up runs through
 * CreateOrderFunctionAsync, which opens the trade and binds a promoter, and then
 * OrderPayCallbackFunctionAsync, which rechecks the trade before calling MarkPaid and the
 * commission step. A redeemed code goes straight to MarkPaid. EquityCardQueries holds the card
 * lookup, the equity fill-in, the JSON check and the paid marking that these services share.
 */
using System.Text.Json.Nodes;
using Mapster;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using QuaviNia.Payment;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Marketing.Dto;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;
using AppDto = QuaviNia.XTime.Shop.Marketing.Dto;

namespace QuaviNia.XTime.Shop.Marketing;

public class EquityCardsAdminAppService(ShopDbContext db) : ApplicationService, IEquityCardsAdminAppService
{
    /// <summary>
    /// The name filter applies only to a non-blank value, and the newest equities come first.
    /// </summary>
    public async Task<PagedResultDto<GetEquityListResponseDto>> GetEquityPageAsync(GetEquityListRequestDto input) =>
        await db.Equities.WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name)).OrderByDescending(x => x.CreationTime)
            .ToPagedResultAsync<Equity, GetEquityListResponseDto>(input);

    public async Task CreateEquityAsync(CreateEquityRequestDto input)
    {
        // Check throws on a blank name before anything is added to the context.
        db.Equities.Add(Check(input).Adapt(new Equity { Id = Guid.NewGuid() }));
        await db.SaveChangesAsync();
    }

    public async Task UpdateEquityAsync(Guid id, UpdateEquityRequestDto input)
    {
        // The update DTO goes through the same Check, so updates obey the same blank-name rule.
        Check(input).Adapt(await FindAsync(id));
        await db.SaveChangesAsync();
    }

    public async Task<DeleteEquityResponseDto> DeleteEquityAsync(Guid id)
    {
        // Cards that list this id keep it in EquityIds. CardDetailAsync and CardPageAsync only
        // return equities that still exist, so this one drops out of their Equities lists.
        var equity = await FindAsync(id);
        db.Equities.Remove(equity);
        await db.SaveChangesAsync();
        return equity.Adapt<DeleteEquityResponseDto>();
    }

    public async Task<GetEquityResponseDto> GetEquityAsync(Guid id) => (await FindAsync(id)).Adapt<GetEquityResponseDto>();

    private async Task<Equity> FindAsync(Guid id) => await db.Equities.FindAsync(id) ?? throw new UserFriendlyException("权益不存在");

    private static CreateEquityRequestDto Check(CreateEquityRequestDto input) =>
        string.IsNullOrWhiteSpace(input.Name) ? throw new UserFriendlyException("权益名称不能为空") : input;
}

public class EquityCardAdminAppService(ShopDbContext db) : ApplicationService, IEquityCardAdminAppService
{
    public async Task<EquityCardsCreateResponseDto> CreateFunctionAdminAsync(EquityCardsCreateRequestDto input)
    {
        // The new card is added before SaveAsync runs. The single SaveChangesAsync inside
        // SaveAsync inserts it together with the copied input, and a failed check throws before
        // that save.
        var card = new EquityCard { Id = Guid.NewGuid() };
        db.EquityCards.Add(card);
        return (await SaveAsync(card, input)).Adapt<EquityCardsCreateResponseDto>();
    }

    /// <summary>
    /// Uses the same checks as create. The code-uniqueness test excludes this card's own id, so an
    /// update can keep its current code.
    /// </summary>
    public async Task<EquityCardsUpdateResponseDto> UpdateFunctionAdminAsync(Guid id, EquityCardsUpdateRequestDto input) =>
        (await SaveAsync(await db.FindEquityCardAsync(id), input)).Adapt<EquityCardsUpdateResponseDto>();

    /// <summary>
    /// The admin page covers cards of any status; the public service passes only enabled cards to
    /// the same helper.
    /// </summary>
    public async Task<PagedResultDto<Dto.Admin.EquityCardsPageResponseDto>> GetPageFunctionAdminAsync(Dto.Admin.EquityCardsPageRequestDto input) =>
        await db.CardPageAsync<Dto.Admin.EquityCardsPageResponseDto>(db.EquityCards, input);

    public async Task<EquityCardsDto> SelectFunctionAdminAsync(Guid id) => await db.CardDetailAsync<EquityCardsDto>(await db.FindEquityCardAsync(id));

    /// <summary>
    /// Records that reference this card are not checked before it is removed.
    /// </summary>
    public async Task<EquityCardsDeleteResponseDto> DeleteFunctionAdminAsync(Guid id)
    {
        var card = await db.FindEquityCardAsync(id);
        db.EquityCards.Remove(card);
        await db.SaveChangesAsync();
        return card.Adapt<EquityCardsDeleteResponseDto>();
    }

    public async Task<EquityCardsUpdateStatusResponseDto> UpdateEquityCardStatusFunctionAdminAsync(EquityCardsUpdateStatusRequestDto input)
    {
        var card = await db.FindEquityCardAsync(input.Id);
        // Status decides whether the public page, SelectAsync and sign-up can see the card at all.
        card.Status = input.Status;
        await db.SaveChangesAsync();
        return card.Adapt<EquityCardsUpdateStatusResponseDto>();
    }

    /// <summary>Checks the name, the code's uniqueness, the price and the equities, then copies the input onto the card.</summary>
    private async Task<EquityCard> SaveAsync(EquityCard card, EquityCardsCreateRequestDto input)
    {
        // Price may be 0 but not negative. ValidDays must be at least 1, because MarkPaid adds
        // that many days to the pay time.
        if (string.IsNullOrWhiteSpace(input.Name) || string.IsNullOrWhiteSpace(input.Code) || input.Price < 0 || input.ValidDays <= 0)
            throw new UserFriendlyException("请填写名称、编码、价格和有效天数");
        // Excluding the card's own Id lets an update keep its code. For a new card the fresh Id
        // matches nothing, so any existing code clashes.
        if (await db.EquityCards.AnyAsync(x => x.Code == input.Code && x.Id != card.Id)) throw new UserFriendlyException("权益卡编码已存在");
        // Counts the stored equities among the ids and compares that with the number of distinct
        // ids. Duplicates pass, but an unknown id fails: [A, A, B] with A and B stored gives 2 =
        // 2, while [A, C] with C missing gives 1 ≠ 2.
        if (await db.Equities.CountAsync(x => input.EquityIds.Contains(x.Id)) != input.EquityIds.Distinct().Count()) throw new UserFriendlyException("权益不存在");
        input.Adapt(card);
        await db.SaveChangesAsync();
        return card;
    }
}

public class EquityCardsAppService(ShopDbContext db) : ApplicationService, IEquityCardsAppService
{
    /// <summary>
    /// Only enabled cards reach the public page.
    /// </summary>
    public async Task<PagedResultDto<AppDto.EquityCardsPageResponseDto>> GetPageFunctionAsync(AppDto.EquityCardsPageRequestDto input) =>
        await db.CardPageAsync<AppDto.EquityCardsPageResponseDto>(db.EquityCards.Where(x => x.Status == EnableStatus.Enabled), input);

    public Task<PagedResultDto<AppDto.EquityCardsPageResponseDto>> GetPageFunctionAsyncTest(AppDto.EquityCardsPageRequestDto input) => GetPageFunctionAsync(input);

    public async Task<EquityCardsResponseDto> SelectAsync(Guid? id, string inviter, string code)
    {
        // With an id, the code argument is ignored; without one, the card is matched by code.
        // Either way the card must be enabled.
        var card = await db.EquityCards.FirstOrDefaultAsync(x => (id.HasValue ? x.Id == id : x.Code == code) && x.Status == EnableStatus.Enabled)
            ?? throw new UserFriendlyException("权益卡不存在或未上架");
        var dto = await db.CardDetailAsync<EquityCardsResponseDto>(card);
        // The inviter value is only echoed back on the DTO; nothing is stored here.
        dto.Inviter = inviter;
        return dto;
    }

    public Task<EquityCardsResponseDto> SelectAsyncTest(Guid id, string inviterCode, string code) => SelectAsync(id, inviterCode, code);
}

public class EquityCardRecordsAppService(ShopDbContext db, ICurrentUser currentUser, PaymentStandIn payment, IHttpContextAccessor httpContextAccessor,
    EquityCardDistributionManager distribution)
    : ApplicationService, IEquityCardRecordsAppService
{
    /// <summary>
    /// Every user-side query starts from this, so records are limited to the current user and carry
    /// their card.
    /// </summary>
    private IQueryable<EquityCardRecord> MyRecords => db.EquityCardRecords.Include(x => x.EquityCard).Where(x => x.UserId == currentUser.Id);

    /// <summary>
    /// EquityCardId narrows the search to one card when given; otherwise the user's newest record
    /// of any card is returned. Having no record throws.
    /// </summary>
    public async Task<AppDto.EquityCardRecordsDto> GetLatestRecordFunctionAsync(EquityCardRecordsLatestRequestDto input) =>
        (await MyRecords.WhereIf(input.EquityCardId.HasValue, x => x.EquityCardId == input.EquityCardId).OrderByDescending(x => x.CreationTime).FirstOrDefaultAsync()
            ?? throw new UserFriendlyException("没有报名记录")).Adapt<AppDto.EquityCardRecordsDto>();

    public async Task<OrderPayResponseDto> CreateOrderFunctionAsync(EquityCardOrderCreateDto input)
    {
        // The card must be enabled, and its current price is copied onto the record, so later
        // price edits leave this record unchanged.
        var card = await OnSaleAsync(input.EquityCardId);
        var information = EquityCardQueries.ParseInformation(input.AdditionalInformation);
        // Every field named in SignUpFields must be a non-blank value in the JSON object. For
        // example, fields [name, phone] with {"name":"A"} fail on phone. Text that is not a JSON
        // object throws earlier, in ParseInformation.
        if (card.SignUpFields.Any(x => string.IsNullOrWhiteSpace(information[x]?.ToString()))) throw new UserFriendlyException("请填写报名信息");
        // A signed-in user is required, because Id.Value throws when there is none.
        var record = new EquityCardRecord
        {
            Id = Guid.NewGuid(), UserId = currentUser.Id.Value, EquityCard = card, Price = card.Price,
            AdditionalInformation = input.AdditionalInformation, InviterCode = input.InviterCode
        };
        // The trade is opened before anything is saved. Its AppId and TradeNo are stored so the
        // callback can find this record and query the same trade.
        var trade = payment.CreateTrade(input.AppId, card.Price, card.Name);
        (record.PayAppId, record.TradeNo) = (trade.AppId, trade.TradeNo);
        // Binding runs before the record is added, so PromoterUserId is already set. Any new
        // relationship row is saved with the record in the one SaveChangesAsync.
        await distribution.BindAsync(record, currentUser.UserName);
        db.EquityCardRecords.Add(record);
        await db.SaveChangesAsync();
        return new OrderPayResponseDto { RecordId = record.Id, AppId = trade.AppId, TradeNo = trade.TradeNo, PrepayId = trade.PrepayId, Amount = trade.Amount };
    }

    public async Task<OrderPayCallbackResponseDto> OrderPayCallbackFunctionAsync(Guid appId)
    {
        // The trade number is read from the current request through ReadTradeNoAsync.
        var tradeNo = await httpContextAccessor.ReadTradeNoAsync();
        var record = await db.EquityCardRecords.Include(x => x.EquityCard).FirstOrDefaultAsync(x => x.TradeNo == tradeNo);
        // Payment is confirmed by querying the payment service with the stored PayAppId. An
        // unknown trade number, or a trade not reported as Paid, returns a non-success reply
        // instead of throwing.
        if (record == null || payment.Query(record.PayAppId, tradeNo)?.Paid != true) return new OrderPayCallbackResponseDto { Message = "订单未支付" };
        // A repeated callback for a paid record skips marking and commission but still returns
        // success, so that work happens only once per record.
        if (!record.IsPaid)
        {
            // MarkPaid needs the card loaded by the Include above to read ValidDays. Commission is
            // worked out afterwards, and both changes land in the same save.
            EquityCardQueries.MarkPaid(record);
            await distribution.PayCommissionAsync(record);
            await db.SaveChangesAsync();
        }
        return new OrderPayCallbackResponseDto { Success = true, Message = "SUCCESS" };
    }

    public async Task<AppDto.EquityCardRecordsDto> GetEquityCardRecordFunctionAsync(Guid id) => (await FindAsync(id)).Adapt<AppDto.EquityCardRecordsDto>();

    public async Task<AppDto.EquityCardRecordsCreateUpdateResponseDto> UpdateEquityCardRecordsFunctionAsync(AppDto.EquityCardRecordsUpdateDto input)
    {
        var record = await FindAsync(input.Id);
        // Parsing here only rejects text that is not a JSON object; the raw input string is what
        // gets stored.
        EquityCardQueries.ParseInformation(input.AdditionalInformation);
        record.AdditionalInformation = input.AdditionalInformation;
        await db.SaveChangesAsync();
        return record.Adapt<AppDto.EquityCardRecordsCreateUpdateResponseDto>();
    }

    /// <summary>
    /// Returns the enabled card's stored price as it is.
    /// </summary>
    public async Task<EquityCardPriceCalculateResponseDto> EquityCardPriceCalculateFunctionAsync(EquityCardPriceCalculateDto input) =>
        new() { EquityCardId = input.EquityCardId, Price = (await OnSaleAsync(input.EquityCardId)).Price };

    private async Task<EquityCard> OnSaleAsync(Guid id) =>
        await db.EquityCards.FirstOrDefaultAsync(x => x.Id == id && x.Status == EnableStatus.Enabled) ?? throw new UserFriendlyException("权益卡不存在或未上架");

    /// <summary>
    /// Goes through MyRecords, so another user's record id is reported as not found.
    /// </summary>
    private async Task<EquityCardRecord> FindAsync(Guid id) => await MyRecords.FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("报名记录不存在");
}

public class EquityCardRecordAdminAppService(ShopDbContext db) : ApplicationService, IEquityCardRecordAdminAppService
{
    /// <summary>
    /// Unlike the user side, the admin queries cover every user's records.
    /// </summary>
    public async Task<PagedResultDto<EquityCardRecordsPageResponseDto>> GetPageFunctionAdminAsync(EquityCardRecordsPageRequestDto input) =>
        await Records(input).ToPagedResultAsync<EquityCardRecord, EquityCardRecordsPageResponseDto>(input);

    public async Task<Dto.Admin.EquityCardRecordsDto> GetEquityCardRecordFunctionAsync(Guid id) => (await FindAsync(id)).Adapt<Dto.Admin.EquityCardRecordsDto>();

    public async Task<Dto.Admin.EquityCardRecordsCreateUpdateResponseDto> UpdateAdminEquityCardRecordsFunctionAsync(Dto.Admin.EquityCardRecordsUpdateDto input)
    {
        var record = await FindAsync(input.Id);
        EquityCardQueries.ParseInformation(input.AdditionalInformation);
        record.AdditionalInformation = input.AdditionalInformation;
        await db.SaveChangesAsync();
        return record.Adapt<Dto.Admin.EquityCardRecordsCreateUpdateResponseDto>();
    }

    /// <summary>
    /// The export takes every matching record and ignores paging.
    /// </summary>
    public async Task<IActionResult> EquityCardRecordExportFunctionAsync(EquityCardRecordsPageRequestDto input) =>
        ExcelExport.File((await Records(input).ToListAsync()).Adapt<List<EquityCardRecordsPageResponseDto>>(), "equity-card-records");

    /// <summary>
    /// IsPaid is required on top of any IsPaid filter in the request, so a request with
    /// IsPaid=false yields an empty file.
    /// </summary>
    public async Task<IActionResult> EquityCardRecordExportListFunctionAsync(EquityCardRecordsPageRequestDto input) =>
        ExcelExport.File((await Records(input).Where(x => x.IsPaid).ToListAsync()).Adapt<List<EquityCardRecordsPageResponseDto>>(), "equity-card-paid-records");

    /// <summary>
    /// Both filters are optional, and the newest records come first.
    /// </summary>
    private IQueryable<EquityCardRecord> Records(EquityCardRecordsPageRequestDto input) =>
        db.EquityCardRecords.Include(x => x.EquityCard).WhereIf(input.EquityCardId.HasValue, x => x.EquityCardId == input.EquityCardId)
            .WhereIf(input.IsPaid.HasValue, x => x.IsPaid == input.IsPaid).OrderByDescending(x => x.CreationTime);

    private async Task<EquityCardRecord> FindAsync(Guid id) =>
        await db.EquityCardRecords.Include(x => x.EquityCard).FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("报名记录不存在");
}

public class EquityCardExchangeAdminAppService(ShopDbContext db) : ApplicationService, IEquityCardExchangeAdminAppService
{
    public async Task<EquityCardExchangeCreateUpdateResponseDto> AddEquityCardExchangeFunctionAsync(EquityCardExchangeCreateDto input)
    {
        // Called only so that an unknown card id throws.
        await db.FindEquityCardAsync(input.EquityCardId);
        // Count must be from 1 to 1000 and the expiry must be later than the local DateTime.Now.
        if (input.Count is < 1 or > 1000 || input.ExpireTime <= DateTime.Now) throw new UserFriendlyException("数量须在1到1000之间且有效期晚于现在");
        var codes = new HashSet<string>();
        // Draws random 12-hex-character codes until the set holds Count distinct ones. The HashSet
        // drops repeats within the batch and the AnyAsync check drops codes already stored, so
        // each candidate costs one query.
        while (codes.Count < input.Count)
        {
            var code = Convert.ToHexString(Guid.NewGuid().ToByteArray())[..12];
            if (!await db.EquityCardExchangeCodes.AnyAsync(x => x.Code == code)) codes.Add(code);
        }
        // Codes are attached as children, so the one SaveChangesAsync inserts the batch and all
        // its codes together.
        var exchange = input.Adapt(new EquityCardExchange { Id = Guid.NewGuid(), Codes = codes.Select(x => new EquityCardExchangeCode { Code = x }).ToList() });
        db.EquityCardExchanges.Add(exchange);
        await db.SaveChangesAsync();
        return exchange.Adapt<EquityCardExchangeCreateUpdateResponseDto>();
    }

    public async Task<EquityCardExchangeCreateUpdateResponseDto> UpdateEquityCardExchangeFunctionAsync(Guid id, EquityCardExchangeUpdateDto input)
    {
        var exchange = await FindAsync(id);
        // Only the expiry can change. Redemption compares it with the current time, so moving it
        // into the past ends redemption of any unused codes at once.
        exchange.ExpireTime = input.ExpireTime;
        await db.SaveChangesAsync();
        return exchange.Adapt<EquityCardExchangeCreateUpdateResponseDto>();
    }

    public async Task<PagedResultDto<EquityCardExchangePageResponseDto>> GetEquityCardExchangePageFunctionAsync(EquityCardExchangePageRequestDto input) =>
        await Exchanges(input).ToPagedResultAsync<EquityCardExchange, EquityCardExchangePageResponseDto>(input);

    public async Task<EquityCardExchangeDto> GetEquityCardExchangeInfoFunctionAsync(Guid id) => (await FindAsync(id)).Adapt<EquityCardExchangeDto>();

    public async Task<EquityCardExchangeCreateUpdateResponseDto> DeleteEquityCardExchangeFunctionAsync(Guid id)
    {
        var exchange = await FindAsync(id);
        db.EquityCardExchanges.Remove(exchange);
        await db.SaveChangesAsync();
        return exchange.Adapt<EquityCardExchangeCreateUpdateResponseDto>();
    }

    /// <summary>
    /// Paging applies to batches, and each batch is then flattened to one row per code. A page of 2
    /// batches with 100 codes each exports 200 rows.
    /// </summary>
    public async Task<IActionResult> EquityCardExchangeExportFunctionAsync(EquityCardExchangeExportRequestDto input) =>
        ExcelExport.File((await Exchanges(input).PageBy(input.SkipCount, input.MaxResultCount).ToListAsync())
            .SelectMany(x => x.Codes.Select(c => new { c.Code, x.EquityCardId, x.ExpireTime, c.UsedUserId, c.UsedTime })), "equity-card-exchange-codes");

    private IQueryable<EquityCardExchange> Exchanges(EquityCardExchangePageRequestDto input) =>
        db.EquityCardExchanges.Include(x => x.Codes).WhereIf(input.EquityCardId.HasValue, x => x.EquityCardId == input.EquityCardId).OrderByDescending(x => x.CreationTime);

    private async Task<EquityCardExchange> FindAsync(Guid id) =>
        await db.EquityCardExchanges.Include(x => x.Codes).FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("兑换码批次不存在");
}

public class EquityCardExchangeAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IEquityCardExchangeAppService
{
    public async Task<EquityCardExchangeResponseDto> EquityCardExchangeFunctionAsync(EquityCardExchangeRequestDto input)
    {
        // A code can be redeemed only if it is unused and its batch's expiry has not yet passed;
        // every failure gives the same error.
        var code = await db.EquityCardExchangeCodes.Include(x => x.Exchange).FirstOrDefaultAsync(x => x.Code == input.Code && x.UsedTime == null
            && x.Exchange.ExpireTime >= DateTime.Now) ?? throw new UserFriendlyException("兑换码无效、已使用或已过期");
        // Marks the code as used by the current user at the current time; it is saved together
        // with the new record.
        var card = await db.FindEquityCardAsync(code.Exchange.EquityCardId);
        (code.UsedUserId, code.UsedTime) = (currentUser.Id, DateTime.Now);
        // A redeemed card gets an empty JSON object as its information and no Price, trade or
        // promoter. It is marked paid at once, so it expires ValidDays after the redemption time.
        var record = new EquityCardRecord { Id = Guid.NewGuid(), UserId = currentUser.Id.Value, EquityCard = card, AdditionalInformation = "{}" };
        EquityCardQueries.MarkPaid(record);
        db.EquityCardRecords.Add(record);
        await db.SaveChangesAsync();
        return record.Adapt<EquityCardExchangeResponseDto>();
    }
}

public static class EquityCardQueries
{
    /// <summary>
    /// FindAsync looks the card up by key only, so Status is not checked; callers that need an
    /// enabled card filter for it themselves.
    /// </summary>
    public static async Task<EquityCard> FindEquityCardAsync(this ShopDbContext db, Guid id) =>
        await db.EquityCards.FindAsync(id) ?? throw new UserFriendlyException("权益卡不存在");

    /// <summary>The requested page of cards, each with its equities as the detail gives them.</summary>
    public static async Task<PagedResultDto<T>> CardPageAsync<T>(this ShopDbContext db, IQueryable<EquityCard> cards, Dto.Admin.EquityCardsPageRequestDto input) where T : EquityCardsDto
    {
        // The name filter applies to a non-blank value, the status filter applies when one is
        // given, and the newest cards come first.
        var page = await cards.WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name))
            .WhereIf(input.Status.HasValue, x => x.Status == input.Status).OrderByDescending(x => x.CreationTime).ToPagedResultAsync<EquityCard, T>(input);
        // Collects the equity ids of the cards on the page and loads them in one query. Each item
        // then gets the equities in its own EquityIds, and ids with no stored equity are left out.
        var ids = page.Items.SelectMany(x => x.EquityIds).ToList();
        var equities = (await db.Equities.Where(x => ids.Contains(x.Id)).ToListAsync()).Adapt<List<GetEquityResponseDto>>();
        foreach (var item in page.Items) item.Equities = equities.Where(x => item.EquityIds.Contains(x.Id)).ToList();
        return page;
    }

    /// <summary>The card with the names of its equities.</summary>
    public static async Task<T> CardDetailAsync<T>(this ShopDbContext db, EquityCard card) where T : EquityCardsDto
    {
        // The card stores only equity ids, so the equities are loaded separately to fill the DTO.
        var dto = card.Adapt<T>();
        dto.Equities = (await db.Equities.Where(x => card.EquityIds.Contains(x.Id)).ToListAsync()).Adapt<List<GetEquityResponseDto>>();
        return dto;
    }

    /// <summary>The sign-up information, which must be a JSON object.</summary>
    public static JsonObject ParseInformation(string information)
    {
        try
        {
            // A null input is parsed as an empty string and fails like any other invalid JSON.
            // Valid JSON that is not an object, such as an array, a number or null, throws the
            // same error.
            return JsonNode.Parse(information ?? "") as JsonObject ?? throw new UserFriendlyException("报名信息格式错误");
        }
        catch (System.Text.Json.JsonException)
        {
            throw new UserFriendlyException("报名信息格式错误");
        }
    }

    public static void MarkPaid(EquityCardRecord record)
    {
        record.IsPaid = true;
        record.PayTime = DateTime.Now;
        // Expiry is the pay time plus the card's ValidDays; paying at 10:00 on day 1 with
        // ValidDays 30 gives 10:00 on day 31. The EquityCard navigation must be loaded for this.
        record.ExpireTime = record.PayTime.Value.AddDays(record.EquityCard.ValidDays);
    }
}
