/*
 * Declares user-facing services for addresses, invoice titles and the capital account, plus an
 * admin service for reviewing withdrawals. Only the address service wraps its results in
 * ResponseData; the others return DTOs or pages directly. Withdrawal page types exist in both the
 * user and admin DTO namespaces, so each signature names its own with a Dto prefix.
 */
using QuaviNia.XTime.Shop.User.Dto;
using QuaviNia.XTime.Shop.User.Dto.Admin;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.User
{
    public interface IUserAddressesAppService : IApplicationService
    {
        /// <summary>
        /// Each result is wrapped in ResponseData, so callers read the payload from Data beside
        /// Code and Message.
        /// </summary>
        Task<ResponseData<PagedResultDto<UserAddressesPageResponseDto>>> GetUserAddressesPageAsync(UserAddressesPageRequestDto input);
        Task<ResponseData<UserAddressesCreateUpdateResponseDto>> CreateUserAddressesAsync(UserAddressesCreateRequestDto input);
        Task<ResponseData<UserAddressesCreateUpdateResponseDto>> UpdateUserAddressesAsync(Guid addressId, UserAddressesUpdateRequestDto input);
        /// <summary>
        /// Delete returns the shared create-update response type.
        /// </summary>
        Task<ResponseData<UserAddressesCreateUpdateResponseDto>> DeleteUserAddressesAsync(Guid addressId);
        Task<ResponseData<UserAddressesDto>> GetUserAddressesAsync(Guid addressId);
    }

    public interface IUserInvoiceTitlesAppService : IApplicationService
    {
        Task<PagedResultDto<UserInvoiceTitlesPageResponseDto>> UserInvoiceTitlesPageAsync(UserInvoiceTitlesPageRequestDto input);
        Task<UserInvoiceTitlesResponseDto> UserInvoiceTitleAsync(Guid id);
        Task<CreateUserInvoiceTitleResponseDto> CreateUserInvoiceTitleAsync(CreateUserInvoiceTitleRequestDto input);
        Task<UpdateUserInvoiceTitleResponseDto> UpdateUserInvoiceTitleAsync(Guid id, UpdateUserInvoiceTitleRequestDto input);
        Task<DeleteUserInvoiceTitleResponseDto> DeleteUserInvoiceTitleAsync(Guid id);
        /// <summary>
        /// Setting the default takes the title id and a body holding only the IsDefault flag.
        /// </summary>
        Task<UserInvoiceTitleIsDefaultResponseDto> UserInvoiceTitleIsDefaultAsync(Guid id, UserInvoiceTitleIsDefaultRequestDto input);
    }

    public interface IUserCapitalAccountsAppService : IApplicationService
    {
        Task<UserCapitalAccountsResponseDto> GetUserCapitalAccountsFunctionAsync();
        Task<PagedResultDto<UserCapitalAccountsBillPageResponseDto>> GetUserUserCapitalAccountsBillFunctionAsync(UserCapitalAccountsBillPageRequestDto input);
        /// <summary>
        /// A withdrawal request carries only an amount; the response adds id, user, review status
        /// and times.
        /// </summary>
        Task<UserWithdrawalResponseDto> UserWithdrawalAsync(UserWithdrawalRequestDto input);
        /// <summary>
        /// These name the user-side page types; the admin service below names Dto.Admin types,
        /// which build on them.
        /// </summary>
        Task<PagedResultDto<Dto.UserWithdrawalPageResponseDto>> GetUserWithdrawalPageFunctionAsync(Dto.UserWithdrawalPageRequestDto input);
    }
}

namespace QuaviNia.XTime.Shop.User.Admin
{
    public interface IUserWalletAdminAppService : IApplicationService
    {
        Task<PagedResultDto<Dto.Admin.UserWithdrawalPageResponseDto>> GetUserWithdrawalPageAsync(Dto.Admin.UserWithdrawalPageRequestDto input);
        /// <summary>
        /// Examining takes the withdrawal id and a body holding only the new review status.
        /// </summary>
        Task<UserWithdrawalExamineResponseDto> ExamineUserWithdrawalAsync(Guid id, UserWithdrawalExamineRequestDto input);
    }
}
