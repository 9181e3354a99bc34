/*
 * Exposes paging, create, update, delete and get-by-id for user addresses over HTTP. Each action
 * forwards its arguments unchanged to the injected address application service and returns that
 * service's ResponseData result as is. The class-level policy Shop.UserAddress applies to every
 * action. Create, update and delete also carry their own policy, and ASP.NET Core requires both to
 * pass.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Auditing;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Shop.User.Dto;

namespace QuaviNia.XTime.Shop.User
{
    [Area("shop")]
    [RemoteService(Name = "Shop")]
    [Route("api/shop/app/user-address")]
    [Authorize("Shop.UserAddress")]
    public class UserAddressController : ShopController
    {
        private readonly IUserAddressesAppService _userAddressesAppService;
        public UserAddressController(IUserAddressesAppService userAddressesAppService)
        {
            _userAddressesAppService = userAddressesAppService;
        }
        /// <summary>
        /// GET on the page path and GET on {addressId} share a verb, but the literal "page" segment
        /// outranks the unconstrained parameter in routing, so it is not bound as an id.
        /// </summary>
        [Route("page")]
        [
            HttpGet
        ]
        public async Task<ResponseData<PagedResultDto<UserAddressesPageResponseDto>>> GetUserAddressesPageAsync(UserAddressesPageRequestDto input)
        {
            return await _userAddressesAppService.GetUserAddressesPageAsync(input).ConfigureAwait(false);
        }

       /// <summary>
       /// POST to the base route, so this needs both the class and the Create policy.
       /// </summary>
       [
           Authorize("Shop.UserAddress.Create"),
           HttpPost
       ]
        public async Task<ResponseData<UserAddressesCreateUpdateResponseDto>> CreateUserAddressesAsync(UserAddressesCreateRequestDto input)
        {
            return await _userAddressesAppService.CreateUserAddressesAsync(input).ConfigureAwait(false);
        }

       [
           Authorize("Shop.UserAddress.Update"),
           Route("{addressId}"),
           HttpPut
       ]
        public async Task<ResponseData<UserAddressesCreateUpdateResponseDto>> UpdateUserAddressesAsync(Guid addressId, UserAddressesUpdateRequestDto input)
        {
            return await _userAddressesAppService.UpdateUserAddressesAsync(addressId, input).ConfigureAwait(false);
        }

       /// <summary>
       /// Delete reuses the create/update response type.
       /// </summary>
       [
           Authorize("Shop.UserAddress.Delete"),
           Route("{addressId}"),
           HttpDelete
       ]
        public async Task<ResponseData<UserAddressesCreateUpdateResponseDto>> DeleteUserAddressesAsync(Guid addressId)
        {
            return await _userAddressesAppService.DeleteUserAddressesAsync(addressId).ConfigureAwait(false);
        }

        /// <summary>
        /// Only the class-level policy guards reading a single address.
        /// </summary>
        [Route("{addressId}"),
        HttpGet]
        public async Task<ResponseData<UserAddressesDto>> GetUserAddressesAsync(Guid addressId)
        {
            return await _userAddressesAppService.GetUserAddressesAsync(addressId).ConfigureAwait(false);
        }
    }
}
