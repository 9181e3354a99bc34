/*
 * Defines user data types: a generic response wrapper, the address shapes, invoice titles, capital
 * account figures, bill lines and withdrawals with their admin variants. Addresses and invoice
 * titles follow one pattern: a create body is reused for update and extended with id and creation
 * time for each response. Withdrawal responses add user, review status and times to the amount.
 * The admin namespace derives its page and examine types from the user-side ones.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime
{
    /// <summary>An answer wrapped with a code and a message.</summary>
    public class ResponseData<T>
    {
        /// <summary>
        /// Code and Message start at 200 and "success", so a wrapper built with only Data set
        /// carries those values.
        /// </summary>
        public int Code { get; set; } = 200;
        public string Message { get; set; } = "success";
        /// <summary>
        /// Data has no initializer, so it stays default(T), which is null for reference types,
        /// until set.
        /// </summary>
        public T Data { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.Goods.Product.Dto.UserAddress
{
    /// <summary>
    /// Region sits beside Address here, unlike OrderAddressDto, which has no region field.
    /// </summary>
    public class UserAddressBaseDto
    {
        public string ReceiverName { get; set; }
        public string ReceiverPhone { get; set; }
        public string Region { get; set; }
        public string Address { get; set; }
        public bool IsDefault { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.User.Dto
{
    /// <summary>
    /// Create and update bodies are the base address fields unchanged.
    /// </summary>
    public class UserAddressesCreateRequestDto : Goods.Product.Dto.UserAddress.UserAddressBaseDto { }
    public class UserAddressesUpdateRequestDto : UserAddressesCreateRequestDto { }

    public class UserAddressesDto : UserAddressesCreateRequestDto
    {
        public Guid Id { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class UserAddressesCreateUpdateResponseDto : UserAddressesDto { }
    public class UserAddressesPageResponseDto : UserAddressesDto { }
    public class UserAddressesPageRequestDto : PagedAndSortedResultRequestDto { }

    public class CreateUserInvoiceTitleRequestDto
    {
        public string Title { get; set; }
        public string TaxNumber { get; set; }
        /// <summary>
        /// IsDefault is a plain bool, so a body that omits it binds as false.
        /// </summary>
        public bool IsDefault { get; set; }
    }

    public class UpdateUserInvoiceTitleRequestDto : CreateUserInvoiceTitleRequestDto { }

    public class UserInvoiceTitlesResponseDto : CreateUserInvoiceTitleRequestDto
    {
        public Guid Id { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class UserInvoiceTitlesPageResponseDto : UserInvoiceTitlesResponseDto { }
    public class CreateUserInvoiceTitleResponseDto : UserInvoiceTitlesResponseDto { }
    public class UpdateUserInvoiceTitleResponseDto : UserInvoiceTitlesResponseDto { }
    public class DeleteUserInvoiceTitleResponseDto : UserInvoiceTitlesResponseDto { }
    public class UserInvoiceTitleIsDefaultResponseDto : UserInvoiceTitlesResponseDto { }
    public class UserInvoiceTitlesPageRequestDto : PagedAndSortedResultRequestDto { }

    /// <summary>
    /// Carries only the flag; the title id comes as a separate argument.
    /// </summary>
    public class UserInvoiceTitleIsDefaultRequestDto
    {
        public bool IsDefault { get; set; }
    }

    public class UserCapitalAccountsResponseDto
    {
        /// <summary>
        /// Four separate decimals; nothing in this type ties Available, Frozen, Withdrawn and
        /// TotalIncome together by a sum.
        /// </summary>
        public decimal Available { get; set; }
        public decimal Frozen { get; set; }
        public decimal Withdrawn { get; set; }
        public decimal TotalIncome { get; set; }
    }

    public class UserCapitalAccountsBillPageRequestDto : PagedAndSortedResultRequestDto { }

    /// <summary>A bill line: a settled commission (positive) or a paid-out withdrawal (negative).</summary>
    public class UserCapitalAccountsBillPageResponseDto
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// Time is nullable, unlike the CreationTime fields elsewhere, so a bill line can come
        /// without a time.
        /// </summary>
        public DateTime? Time { get; set; }
    }

    public class UserWithdrawalRequestDto
    {
        /// <summary>
        /// A single decimal with no range set in this type, so zero or negative values bind as
        /// given.
        /// </summary>
        public decimal Amount { get; set; }
    }

    public class UserWithdrawalResponseDto : UserWithdrawalRequestDto
    {
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Status uses the ReviewStatus enum that also filters withdrawal pages and carries the
        /// examine decision.
        /// </summary>
        public ReviewStatus Status { get; set; }
        /// <summary>
        /// ExamineTime is nullable while CreationTime is not, so a withdrawal can be read before it
        /// has an examine time.
        /// </summary>
        public DateTime? ExamineTime { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class UserWithdrawalPageResponseDto : UserWithdrawalResponseDto { }

    public class UserWithdrawalPageRequestDto : PagedAndSortedResultRequestDto
    {
        /// <summary>
        /// Status is nullable; left unset it binds to null.
        /// </summary>
        public ReviewStatus? Status { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.User.Dto.Admin
{
    /// <summary>
    /// The admin page request inherits the user one with its Status filter and adds nothing.
    /// </summary>
    public class UserWithdrawalPageRequestDto : Dto.UserWithdrawalPageRequestDto { }
    /// <summary>
    /// The admin page response derives from the plain withdrawal response, not from the user page
    /// response.
    /// </summary>
    public class UserWithdrawalPageResponseDto : Dto.UserWithdrawalResponseDto { }
    public class UserWithdrawalExamineResponseDto : Dto.UserWithdrawalResponseDto { }

    public class UserWithdrawalExamineRequestDto
    {
        /// <summary>
        /// Only the new status is sent; the withdrawal id comes as a separate argument.
        /// </summary>
        public ReviewStatus Status { get; set; }
    }
}
