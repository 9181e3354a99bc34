/*
 * Declares the service contracts for group solitaire, activity pages and probability games, split
 * into admin-side and user-side interfaces that ABP can expose because each extends
 * IApplicationService. Admin and user interfaces reuse the same operation and DTO names, so the
 * aliases below fix the unqualified names to the Dto.Admin versions. User-side members write Dto.
 * or Dto.Public explicitly to get their own types instead. Lists come back as ABP's
 * PagedResultDto, except prize lists, which are plain lists. The second namespace holds the
 * shop-side group solitaire contract, which has its own create, update and delete operations.
 */
using QuaviNia.XTime.Shop.Marketing.Dto;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using GetProbabilityGamesResponseDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.GetProbabilityGamesResponseDto;
using GetShopGroupSolitairePageRequestDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.GetShopGroupSolitairePageRequestDto;
using GetShopGroupSolitairePageResponseDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.GetShopGroupSolitairePageResponseDto;
using GetShopGroupSolitaireResponseDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.GetShopGroupSolitaireResponseDto;

namespace QuaviNia.XTime.Shop.Marketing
{
    /// <summary>
    /// The admin side has only listing, reading and status changes; creating and editing group
    /// solitaires happens through IShopGroupSolitaireAppService.
    /// </summary>
    public interface IShopGroupSolitaireAdminAppService : IApplicationService
    {
        Task<PagedResultDto<GetShopGroupSolitairePageResponseDto>> GetShopGroupSolitairePageAsync(GetShopGroupSolitairePageRequestDto input);
        /// <summary>
        /// Takes only the id and no request body, so the caller never states which status to set.
        /// </summary>
        Task<UpdateShopGroupSolitaireStatusResponseDto> UpdateShopGroupSolitaireStatusAsync(Guid id);
        Task<GetShopGroupSolitaireResponseDto> GetShopGroupSolitaireAsync(Guid id);
        /// <summary>
        /// The orders page has its own request DTO, so any filter by solitaire travels inside that
        /// request rather than as a separate id.
        /// </summary>
        Task<PagedResultDto<GetShopGroupSolitaireOrdersPageResponseDto>> GetShopGroupSolitaireOrdersAsync(GetShopGroupSolitaireOrdersPageRequestDto input);
    }

    /// <summary>
    /// Admin activity pages support full create, read, update and delete, plus a status change and
    /// a copy.
    /// </summary>
    public interface IShopActivityPageAdminAppService : IApplicationService
    {
        Task<PagedResultDto<GetShopActivityPageResponseDto>> GetShopActivityPageAsync(GetShopActivityPageRequestDto input);
        Task<CreateShopActivityPageResponseDto> CreateShopActivityPageAsync(CreateShopActivityPageRequestDto input);
        Task<UpdateShopActivityPageResponseDto> UpdateShopActivityPageAsync(Guid id, UpdateShopActivityPageRequestDto input);
        Task<DeleteShopActivityPageResponseDto> DeleteShopActivityPageAsync(Guid id);
        Task<GetShopActivityPageInfoResponseDto> GetShopActivityPageInfoAsync(Guid id);
        /// <summary>
        /// Unlike the solitaire and probability-game status calls, this one carries the new state
        /// in a request DTO.
        /// </summary>
        Task<UpdateShopActivityPageStatusResponseDto> UpdateShopActivityPageStatusAsync(Guid id, UpdateShopActivityPageStatusRequestDto input);
        /// <summary>
        /// Takes only the source page's id; the response DTO describes the resulting page.
        /// </summary>
        Task<CopyShopActivityPageResponseDto> CopyShopActivityPageAsync(Guid id);
    }

    public interface IShopActivityPagePublicAppService : IApplicationService
    {
        /// <summary>
        /// Written as Dto.Public because the unqualified name resolves through the Dto.Admin import
        /// to the admin info DTO returned by the admin interface.
        /// </summary>
        Task<Dto.Public.GetShopActivityPageInfoResponseDto> GetShopActivityPageInfoAsync(Guid id);
    }

    public interface IProbabilityGamesAdminAppService : IApplicationService
    {
        Task<CreateProbabilityGamesResponseDto> CreateProbabilityGamesAsync(CreateProbabilityGamesRequestDto input);
        Task<UpdateProbabilityGamesResponseDto> UpdateProbabilityGamesAsync(Guid id, UpdateProbabilityGamesRequestDto input);
        Task<PagedResultDto<GetProbabilityGamesPageResponseDto>> GetProbabilityGamesPageAsync(GetProbabilityGamesPageRequestDto input);
        Task<GetProbabilityGamesResponseDto> GetProbabilityGamesAsync(Guid id);
        Task<UpdateProbabilityGamesStatusResponseDto> UpdateProbabilityGamesStatusAsync(Guid id);
        /// <summary>
        /// Returns a plain list rather than a PagedResultDto, so every prize of the game comes back
        /// in one call.
        /// </summary>
        Task<List<GamePrizesDto>> GetProbabilityGamePrizesAsync(Guid id);
        Task<PagedResultDto<GetProbabilityGameRecordsPageResponseDto>> GetProbabilityGameRecordsPageAsync(GetProbabilityGameRecordsPageRequestDto input);
    }

    public interface IProbabilityGamesAppService : IApplicationService
    {
        /// <summary>
        /// Dto. selects the user-side response type, bypassing the file-level alias that would give
        /// the admin one.
        /// </summary>
        Task<Dto.GetProbabilityGamesResponseDto> GetProbabilityGamesAsync(Guid id);
        Task<GetProbabilityGamePrizeResponseDto> GetProbabilityGamePrizeAsync(Guid id);
        Task<PagedResultDto<GetProbabilityGamesUserRecordsResponseDto>> GetProbabilityGamesUserRecordsAsync(GetProbabilityGamesUserRecordsRequestDto input);
        /// <summary>
        /// Lists games by state with its own request DTO, separate from the per-user records page.
        /// </summary>
        Task<PagedResultDto<GetInProgressProbabilityGamesResponseDto>> GetInProgressProbabilityGamesAsync(GetInProgressProbabilityGamesRequestDto input);
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    /// <summary>
    /// Unlike the admin solitaire interface, the shop side can create, update and delete. Its Dto.
    /// references resolve to QuaviNia.XTime.Shop.Shop.Dto.
    /// </summary>
    public interface IShopGroupSolitaireAppService : IApplicationService
    {
        Task<PagedResultDto<Dto.GetShopGroupSolitairePageResponseDto>> GetShopGroupSolitairePageAsync(Dto.GetShopGroupSolitairePageRequestDto input);
        Task<CreateShopGroupSolitaireResponseDto> CreateShopGroupSolitaireAsync(CreateShopGroupSolitaireRequestDto input);
        Task<Dto.GetShopGroupSolitaireResponseDto> GetShopGroupSolitaireAsync(Guid id);
        Task<UpdateShopGroupSolitaireResponseDto> UpdateShopGroupSolitaireAsync(Guid id, UpdateShopGroupSolitaireRequestDto input);
        Task<DeleteShopGroupSolitaireResponseDto> DeleteShopGroupSolitaireAsync(Guid id);
        /// <summary>
        /// The Pubilc spelling is part of the method and DTO names, so clients must call it as
        /// written.
        /// </summary>
        Task<PubilcShopGroupSolitaireResponseDto> PubilcShopGroupSolitaireAsync(PubilcShopGroupSolitaireRequestDto input);
        /// <summary>
        /// Takes no arguments, so the user it reports on is not part of the signature.
        /// </summary>
        Task<DistributionUserInfoResponseDto> DistributionUserInfoAsync();
    }
}
