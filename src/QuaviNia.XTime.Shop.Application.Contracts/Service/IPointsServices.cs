/*
 * Declares the service contracts for sign-in points and the points mall. Admin calls read and save
 * a site's sign-in rules and manage points-mall activities. Customer calls sign in, read streak
 * and month history, supplement a sign-in for a given date and browse points-mall goods.
 */
using QuaviNia.XTime.Shop.Service.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.PointsMall;
using QuaviNia.XTime.Shop.Shop.Dto.ShopSignIn;
using QuaviNia.XTime.Shop.Web.Sites.Dto.Admin;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Service.Admin
{
    public interface IShopSignInRulesAdminAppService : IApplicationService
    {
        /// <summary>
        /// Rules are read per site code and come back as day and points pairs.
        /// </summary>
        Task<List<GetSignInRulesResponseDto>> GetSignInRulesAsync(string siteCode);
        /// <summary>
        /// The response type derives from the request type, so it carries the same site code and
        /// rule list fields.
        /// </summary>
        Task<SignInRulesResponseDto> SignInRulesAsync(SignInRulesRequestDto input);
    }

    public interface IShopPointsMallActivityAdminAppService : IApplicationService
    {
        Task<PagedResultDto<GetShopPointsMallActivityPageResponseDto>> GetShopPointsMallActivityPageAsync(GetShopPointsMallActivityPageRequestDto input);
        Task<CreateShopPointsMallActivityResponseDto> CreateShopPointsMallActivityAsync(CreateShopPointsMallActivityRequestDto input);
        /// <summary>
        /// Update, read, status change and data read take the activity id as a separate argument
        /// from the body.
        /// </summary>
        Task<UpdateShopPointsMallActivityResponseDto> UpdateShopPointsMallActivityAsync(Guid id, UpdateShopPointsMallActivityRequestDto input);
        Task<GetShopPointsMallActivityResponseDto> GetShopPointsMallActivityAsync(Guid id);
        Task<UpdateShopPointsMallActivityStatusResponseDto> UpdateShopPointsMallActivityStatusAsync(Guid id, UpdateShopPointsMallActivityStatusRequestDto input);
        /// <summary>
        /// The data call returns the activity with its SKUs as full points-mall goods rows instead
        /// of bare SKU entries.
        /// </summary>
        Task<GetShopPointsMallActivityDataResponseDto> GetShopPointsMallActivityDataAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    public interface IShopSignInAppService : IApplicationService
    {
        /// <summary>
        /// Signing in returns a list of day entries rather than a single result.
        /// </summary>
        Task<List<ShopSignInResponseDto>> ShopSignInAsync(ShopSignInRequestDto input);
        Task<GetSignInfoResponseDto> GetSignInfoAsync();
        Task<List<GetMonthSignInResponseDto>> GetMonthSignInAsync(GetMonthSignInRequestDto input);
        /// <summary>
        /// SupplementSignInRequestDto adds a Date to the site code of a normal sign-in.
        /// </summary>
        Task<SupplementSignInResponseDto> SupplementSignInAsync(SupplementSignInRequestDto input);
    }

    public interface IShopPointsMallAppService : IApplicationService
    {
        Task<PagedResultDto<GetPointsMallGoodsPageResponseDto>> GetPointsMallGoodsPageAsync(GetPointsMallGoodsPageRequestDto input);
        Task<GetPointsMallGoodsResponseDto> GetPointsMallGoodsAsync(GetPointsMallGoodsRequestDto input);
    }
}
