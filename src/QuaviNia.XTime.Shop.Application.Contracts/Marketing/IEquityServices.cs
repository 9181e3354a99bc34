/*
 * Declares the equity card contracts: admin management of equity definitions, cards, purchase
 * records and exchanges, plus user-side card browsing, ordering, payment callback, price
 * calculation and redemption. Every interface extends ABP's IApplicationService. Admin and user
 * interfaces share DTO names. The aliases fix the unqualified names to Dto.Admin, and user-side
 * members write Dto. to get the Marketing.Dto versions. Exports return IActionResult, which is why
 * Microsoft.AspNetCore.Mvc is imported.
 */
using Microsoft.AspNetCore.Mvc;
using QuaviNia.XTime.Shop.Marketing.Dto;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using EquityCardsPageRequestDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.EquityCardsPageRequestDto;
using EquityCardsPageResponseDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.EquityCardsPageResponseDto;
using EquityCardRecordsDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.EquityCardRecordsDto;
using EquityCardRecordsUpdateDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.EquityCardRecordsUpdateDto;
using EquityCardRecordsCreateUpdateResponseDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.EquityCardRecordsCreateUpdateResponseDto;

namespace QuaviNia.XTime.Shop.Marketing;

public interface IEquityCardsAdminAppService : IApplicationService
{
    Task<PagedResultDto<GetEquityListResponseDto>> GetEquityPageAsync(GetEquityListRequestDto input);
    /// <summary>
    /// Create and update return a bare Task, unlike delete and get, which return response DTOs.
    /// </summary>
    Task CreateEquityAsync(CreateEquityRequestDto input);
    Task UpdateEquityAsync(Guid id, UpdateEquityRequestDto input);
    Task<DeleteEquityResponseDto> DeleteEquityAsync(Guid id);
    Task<GetEquityResponseDto> GetEquityAsync(Guid id);
}

/// <summary>
/// Methods take the Function...Admin naming. The response types here resolve through the aliases to
/// the Dto.Admin versions.
/// </summary>
public interface IEquityCardAdminAppService : IApplicationService
{
    Task<EquityCardsCreateResponseDto> CreateFunctionAdminAsync(EquityCardsCreateRequestDto input);
    Task<EquityCardsUpdateResponseDto> UpdateFunctionAdminAsync(Guid id, EquityCardsUpdateRequestDto input);
    Task<PagedResultDto<EquityCardsPageResponseDto>> GetPageFunctionAdminAsync(EquityCardsPageRequestDto input);
    Task<EquityCardsDto> SelectFunctionAdminAsync(Guid id);
    Task<EquityCardsDeleteResponseDto> DeleteFunctionAdminAsync(Guid id);
    /// <summary>
    /// The only method in this interface with no id parameter, so the target card must be named
    /// inside the request DTO.
    /// </summary>
    Task<EquityCardsUpdateStatusResponseDto> UpdateEquityCardStatusFunctionAdminAsync(EquityCardsUpdateStatusRequestDto input);
}

public interface IEquityCardsAppService : IApplicationService
{
    /// <summary>
    /// The Dto. prefix gives the user-side page types from Marketing.Dto, not the aliased admin
    /// ones.
    /// </summary>
    Task<PagedResultDto<Dto.EquityCardsPageResponseDto>> GetPageFunctionAsync(Dto.EquityCardsPageRequestDto input);
    Task<PagedResultDto<Dto.EquityCardsPageResponseDto>> GetPageFunctionAsyncTest(Dto.EquityCardsPageRequestDto input);
    /// <summary>
    /// The id is nullable and comes with an inviter and a code string, so a caller can look up a
    /// card without an id.
    /// </summary>
    Task<EquityCardsResponseDto> SelectAsync(Guid? id, string inviter, string code);
    Task<EquityCardsResponseDto> SelectAsyncTest(Guid id, string inviterCode, string code);
}

public interface IEquityCardRecordsAppService : IApplicationService
{
    /// <summary>
    /// Every type written with the Dto. prefix here is the user-side version. The unprefixed
    /// request types have no alias.
    /// </summary>
    Task<Dto.EquityCardRecordsDto> GetLatestRecordFunctionAsync(EquityCardRecordsLatestRequestDto input);
    Task<OrderPayResponseDto> CreateOrderFunctionAsync(EquityCardOrderCreateDto input);
    /// <summary>
    /// The callback is keyed by a Guid appId, while the shop order callback in
    /// IShopOrdersAppService takes a string appId.
    /// </summary>
    Task<OrderPayCallbackResponseDto> OrderPayCallbackFunctionAsync(Guid appId);
    Task<Dto.EquityCardRecordsDto> GetEquityCardRecordFunctionAsync(Guid id);
    Task<Dto.EquityCardRecordsCreateUpdateResponseDto> UpdateEquityCardRecordsFunctionAsync(Dto.EquityCardRecordsUpdateDto input);
    /// <summary>
    /// Computes a price from its request without creating an order. The response type is separate
    /// from the order-creation response.
    /// </summary>
    Task<EquityCardPriceCalculateResponseDto> EquityCardPriceCalculateFunctionAsync(EquityCardPriceCalculateDto input);
}

public interface IEquityCardRecordAdminAppService : IApplicationService
{
    Task<PagedResultDto<EquityCardRecordsPageResponseDto>> GetPageFunctionAdminAsync(EquityCardRecordsPageRequestDto input);
    /// <summary>
    /// The unqualified EquityCardRecordsDto resolves through the alias to the admin record DTO.
    /// </summary>
    Task<EquityCardRecordsDto> GetEquityCardRecordFunctionAsync(Guid id);
    Task<EquityCardRecordsCreateUpdateResponseDto> UpdateAdminEquityCardRecordsFunctionAsync(EquityCardRecordsUpdateDto input);
    /// <summary>
    /// Both exports take the same page request as the paged query, so they accept the same filters
    /// as the list view.
    /// </summary>
    Task<IActionResult> EquityCardRecordExportFunctionAsync(EquityCardRecordsPageRequestDto input);
    Task<IActionResult> EquityCardRecordExportListFunctionAsync(EquityCardRecordsPageRequestDto input);
}

public interface IEquityCardExchangeAdminAppService : IApplicationService
{
    Task<EquityCardExchangeCreateUpdateResponseDto> AddEquityCardExchangeFunctionAsync(EquityCardExchangeCreateDto input);
    Task<EquityCardExchangeCreateUpdateResponseDto> UpdateEquityCardExchangeFunctionAsync(Guid id, EquityCardExchangeUpdateDto input);
    Task<PagedResultDto<EquityCardExchangePageResponseDto>> GetEquityCardExchangePageFunctionAsync(EquityCardExchangePageRequestDto input);
    Task<EquityCardExchangeDto> GetEquityCardExchangeInfoFunctionAsync(Guid id);
    Task<EquityCardExchangeCreateUpdateResponseDto> DeleteEquityCardExchangeFunctionAsync(Guid id);
    /// <summary>
    /// Unlike the record exports, the exchange export has its own request type rather than reusing
    /// the page request.
    /// </summary>
    Task<IActionResult> EquityCardExchangeExportFunctionAsync(EquityCardExchangeExportRequestDto input);
}

public interface IEquityCardExchangeAppService : IApplicationService
{
    /// <summary>
    /// The only user-side exchange operation: one request in, one result out.
    /// </summary>
    Task<EquityCardExchangeResponseDto> EquityCardExchangeFunctionAsync(EquityCardExchangeRequestDto input);
}
