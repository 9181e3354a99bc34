using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Auditing;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Shop.User.Dto;

namespace QuaviNia.XTime.Shop.User
{
    /// <summary>
    /// Every action sits under the class-level "Shop.UserAddress" policy; actions that add their
    /// own Authorize need both policies to pass.
    /// </summary>
    [Microsoft.AspNetCore.Mvc.Area("shop")]
    [RemoteService(Name = "Shop")]
    [Microsoft.AspNetCore.Mvc.Route("api/shop/app/user-address")]
    [Authorize("Shop.UserAddress")]
    public class UserAddressController : ShopController
    {
        private readonly IUserAddressesAppService _userAddressesAppService;
        public UserAddressController(IUserAddressesAppService userAddressesAppService)
        {
            _userAddressesAppService = userAddressesAppService;
        }
        /// <summary>
        /// The route is "api/shop/app/user-address/page" over GET, so the paging input binds from
        /// the query string.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Route("page")]
        [
            Microsoft.AspNetCore.Mvc.HttpGet
        ]
        public async System.Threading.Tasks.Task<QuaviNia.XTime.ResponseData<Volo.Abp.Application.Dtos.PagedResultDto<UserAddressesPageResponseDto>>> GetUserAddressesPageAsync(UserAddressesPageRequestDto input)
        {
            // No action-level policy here, so listing only needs the class-level
            // "Shop.UserAddress" permission.
            return await _userAddressesAppService.GetUserAddressesPageAsync(input).ConfigureAwait(false);
        }

       [
           Authorize("Shop.UserAddress.Create"),
           Microsoft.AspNetCore.Mvc.HttpPost
       ]
        public async System.Threading.Tasks.Task<QuaviNia.XTime.ResponseData<UserAddressesCreateUpdateResponseDto>> CreateUserAddressesAsync(UserAddressesCreateRequestDto input)
        {
            return await _userAddressesAppService.CreateUserAddressesAsync(input).ConfigureAwait(false);
        }

       /// <summary>
       /// The addressId route segment binds to a Guid; a value that is not a Guid fails to match
       /// this route.
       /// </summary>
       [
           Authorize("Shop.UserAddress.Update"),
           Microsoft.AspNetCore.Mvc.Route("{addressId}"),
           Microsoft.AspNetCore.Mvc.HttpPut
       ]
        public async System.Threading.Tasks.Task<QuaviNia.XTime.ResponseData<UserAddressesCreateUpdateResponseDto>> UpdateUserAddressesAsync(System.Guid addressId, UserAddressesUpdateRequestDto input)
        {
            return await _userAddressesAppService.UpdateUserAddressesAsync(addressId, input).ConfigureAwait(false);
        }

       /// <summary>
       /// Delete returns the same response type as create and update.
       /// </summary>
       [
           Authorize("Shop.UserAddress.Delete"),
           Microsoft.AspNetCore.Mvc.Route("{addressId}"),
           Microsoft.AspNetCore.Mvc.HttpDelete
       ]
        public async System.Threading.Tasks.Task<QuaviNia.XTime.ResponseData<UserAddressesCreateUpdateResponseDto>> DeleteUserAddressesAsync(System.Guid addressId)
        {
            return await _userAddressesAppService.DeleteUserAddressesAsync(addressId).ConfigureAwait(false);
        }

        /// <summary>
        /// Viewing one address, like listing, needs only the class-level permission, unlike create,
        /// update and delete.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Route("{addressId}"),
        Microsoft.AspNetCore.Mvc.HttpGet]
        public async System.Threading.Tasks.Task<QuaviNia.XTime.ResponseData<UserAddressesDto>> GetUserAddressesAsync(System.Guid addressId)
        {
            return await _userAddressesAppService.GetUserAddressesAsync(addressId).ConfigureAwait(false);
        }
    }
}
