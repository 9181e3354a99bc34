/*
 * Shapes for equities, equity cards that list equities by id, card purchase records, exchange-code
 * batches, and the user-side price, order, payment and exchange calls. Admin types sit in
 * Marketing.Dto.Admin and user types in Marketing.Dto; the admin record types are empty subclasses
 * of user types declared further down.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Marketing.Dto.Admin
{
    public class CreateEquityRequestDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class UpdateEquityRequestDto : CreateEquityRequestDto { }

    public class GetEquityResponseDto : CreateEquityRequestDto
    {
        public Guid Id { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class GetEquityListResponseDto : GetEquityResponseDto { }
    public class DeleteEquityResponseDto : GetEquityResponseDto { }

    public class GetEquityListRequestDto : PagedAndSortedResultRequestDto
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A card with its Code, Price, ValidDays, attached equity ids, sign-up field strings and
    /// Status.
    /// </summary>
    public class EquityCardsCreateRequestDto
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public decimal Price { get; set; }
        public int ValidDays { get; set; }
        /// <summary>
        /// Ids only on write; EquityCardsDto adds Equities with the full equity rows.
        /// </summary>
        public List<Guid> EquityIds { get; set; } = [];
        /// <summary>
        /// Both lists start empty, so omitted values bind as empty rather than null.
        /// </summary>
        public List<string> SignUpFields { get; set; } = [];
        public EnableStatus Status { get; set; }
    }

    public class EquityCardsUpdateRequestDto : EquityCardsCreateRequestDto { }

    public class EquityCardsDto : EquityCardsCreateRequestDto
    {
        public Guid Id { get; set; }
        public DateTime CreationTime { get; set; }
        public List<GetEquityResponseDto> Equities { get; set; }
    }

    public class EquityCardsCreateResponseDto : EquityCardsDto { }
    public class EquityCardsUpdateResponseDto : EquityCardsDto { }
    public class EquityCardsPageResponseDto : EquityCardsDto { }
    public class EquityCardsDeleteResponseDto : EquityCardsDto { }
    public class EquityCardsUpdateStatusResponseDto : EquityCardsDto { }

    public class EquityCardsPageRequestDto : PagedAndSortedResultRequestDto
    {
        public string Name { get; set; }
        public EnableStatus? Status { get; set; }
    }

    /// <summary>
    /// Carries the card Id in the body with the new Status.
    /// </summary>
    public class EquityCardsUpdateStatusRequestDto
    {
        public Guid Id { get; set; }
        public EnableStatus Status { get; set; }
    }

    public class EquityCardRecordsPageRequestDto : PagedAndSortedResultRequestDto
    {
        public Guid? EquityCardId { get; set; }
        /// <summary>
        /// Nullable, so paid and unpaid records can be listed together.
        /// </summary>
        public bool? IsPaid { get; set; }
    }

    /// <summary>
    /// The Dto. prefix is needed because Marketing.Dto.Admin declares classes with these same
    /// names.
    /// </summary>
    public class EquityCardRecordsDto : Dto.EquityCardRecordsDto { }
    public class EquityCardRecordsPageResponseDto : Dto.EquityCardRecordsDto { }
    public class EquityCardRecordsUpdateDto : Dto.EquityCardRecordsUpdateDto { }
    public class EquityCardRecordsCreateUpdateResponseDto : Dto.EquityCardRecordsDto { }

    /// <summary>
    /// Only the expiry time can be updated.
    /// </summary>
    public class EquityCardExchangeUpdateDto
    {
        public DateTime ExpireTime { get; set; }
    }

    /// <summary>
    /// Create adds the card id and Count; the read shape returns the batch's Codes list.
    /// </summary>
    public class EquityCardExchangeCreateDto : EquityCardExchangeUpdateDto
    {
        public Guid EquityCardId { get; set; }
        public int Count { get; set; }
    }

    public class EquityCardExchangeCodeDto
    {
        public string Code { get; set; }
        public Guid? UsedUserId { get; set; }
        /// <summary>
        /// UsedUserId and UsedTime are a nullable pair.
        /// </summary>
        public DateTime? UsedTime { get; set; }
    }

    public class EquityCardExchangeDto : EquityCardExchangeCreateDto
    {
        public Guid Id { get; set; }
        public DateTime CreationTime { get; set; }
        public List<EquityCardExchangeCodeDto> Codes { get; set; }
    }

    public class EquityCardExchangeCreateUpdateResponseDto : EquityCardExchangeDto { }
    public class EquityCardExchangePageResponseDto : EquityCardExchangeDto { }

    public class EquityCardExchangePageRequestDto : PagedAndSortedResultRequestDto
    {
        public Guid? EquityCardId { get; set; }
    }

    /// <summary>
    /// Export takes the same filter as the page request.
    /// </summary>
    public class EquityCardExchangeExportRequestDto : EquityCardExchangePageRequestDto { }
}

namespace QuaviNia.XTime.Shop.Marketing.Dto
{
    public class EquityCardsPageRequestDto : Admin.EquityCardsPageRequestDto { }
    public class EquityCardsPageResponseDto : Admin.EquityCardsDto { }

    public class EquityCardsResponseDto : Admin.EquityCardsDto
    {
        /// <summary>
        /// Adds an Inviter string to the card read.
        /// </summary>
        public string Inviter { get; set; }
    }

    public class EquityCardRecordsUpdateDto
    {
        public Guid Id { get; set; }
        public string AdditionalInformation { get; set; }
    }

    /// <summary>
    /// Extends the update shape, whose only fields are Id and AdditionalInformation.
    /// </summary>
    public class EquityCardRecordsDto : EquityCardRecordsUpdateDto
    {
        public Guid UserId { get; set; }
        public Guid EquityCardId { get; set; }
        public string EquityCardName { get; set; }
        public decimal Price { get; set; }
        public string InviterCode { get; set; }
        public bool IsPaid { get; set; }
        /// <summary>
        /// PayTime and ExpireTime are nullable while CreationTime is not.
        /// </summary>
        public DateTime? PayTime { get; set; }
        public DateTime? ExpireTime { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class EquityCardRecordsCreateUpdateResponseDto : EquityCardRecordsDto { }
    public class EquityCardExchangeResponseDto : EquityCardRecordsDto { }

    public class EquityCardRecordsLatestRequestDto
    {
        /// <summary>
        /// Nullable; it can be left out of the request.
        /// </summary>
        public Guid? EquityCardId { get; set; }
    }

    public class EquityCardPriceCalculateDto
    {
        public Guid EquityCardId { get; set; }
    }

    /// <summary>
    /// Echoes the card id alongside a Price.
    /// </summary>
    public class EquityCardPriceCalculateResponseDto : EquityCardPriceCalculateDto
    {
        public decimal Price { get; set; }
    }

    /// <summary>
    /// Extends the price request, so an order names the same card id plus AdditionalInformation and
    /// InviterCode.
    /// </summary>
    public class EquityCardOrderCreateDto : EquityCardPriceCalculateDto
    {
        public string AdditionalInformation { get; set; }
        public string InviterCode { get; set; }
        /// <summary>
        /// Defaults to the literal "wx" when the client leaves it out.
        /// </summary>
        public string AppId { get; set; } = "wx";
    }

    public class OrderPayResponseDto
    {
        /// <summary>
        /// RecordId identifies a record, returned with AppId, TradeNo, PrepayId and Amount.
        /// </summary>
        public Guid RecordId { get; set; }
        public string AppId { get; set; }
        public string TradeNo { get; set; }
        public string PrepayId { get; set; }
        public decimal Amount { get; set; }
    }

    public class EquityCardExchangeRequestDto
    {
        /// <summary>
        /// The exchange names only a code string.
        /// </summary>
        public string Code { get; set; }
    }
}
