/*
 * Manages a user's invoice titles under api/shop/app/user-invoice-title: paged listing, fetch,
 * create, update, delete and marking one as default. Each action is forwarded to
 * IUserInvoiceTitlesAppService. The class-level Shop.UserInvoiceTitles policy applies to all
 * actions and combines with Create, Update or Delete on the writing ones, so a write needs both.
 * Changing the default flag has its own default/{id} route but uses the same Update policy as a
 * regular edit.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Shop.User;
using QuaviNia.XTime.Shop.User.Dto;

namespace QuaviNia.XTime.Shop.User
{
    /// <summary>
    ///     UserInvoiceTitles 控制器
    /// </summary>
    [Area("shop")]
    [RemoteService(Name = "Shop")]
    [Authorize("Shop.UserInvoiceTitles")]
    [Route("api/shop/app/user-invoice-title")]
    public class UserInvoiceTitlesController : ShopController
    {
        /// <summary>
        /// The only dependency, set once in the constructor and never replaced.
        /// </summary>
        private readonly IUserInvoiceTitlesAppService _userInvoiceTitlesAppService;

        /// <summary>
        ///     UserInvoiceTitles 控制器 API 构造函数
        /// </summary>
        public UserInvoiceTitlesController(IUserInvoiceTitlesAppService userInvoiceTitlesAppService)
        {
            _userInvoiceTitlesAppService = userInvoiceTitlesAppService;
        }

        /// <summary>
        ///     分页查询用户发票抬头
        /// </summary>
        [HttpGet("page")]
        public async Task<PagedResultDto<UserInvoiceTitlesPageResponseDto>> UserInvoiceTitlesPageAsync(
            UserInvoiceTitlesPageRequestDto input)
        {
            return await _userInvoiceTitlesAppService.UserInvoiceTitlesPageAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        ///     获取用户发票抬头
        /// </summary>
        [HttpGet("{id}")]
        public async Task<UserInvoiceTitlesResponseDto> UserInvoiceTitleAsync(Guid id)
        {
            // A GET for page does not land here even though {id} could match any single segment.
            // ASP.NET Core routing prefers the literal page segment over a parameter.
            return await _userInvoiceTitlesAppService.UserInvoiceTitleAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        ///     创建用户发票抬头
        /// </summary>
        [Authorize("Shop.UserInvoiceTitles.Create")]
        [HttpPost]
        public async Task<CreateUserInvoiceTitleResponseDto> CreateUserInvoiceTitleAsync(
            CreateUserInvoiceTitleRequestDto input)
        {
            return await _userInvoiceTitlesAppService.CreateUserInvoiceTitleAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        ///     根据id修改用户发票抬头
        /// </summary>
        [Authorize("Shop.UserInvoiceTitles.Update")]
        [HttpPut("{id}")]
        public async Task<UpdateUserInvoiceTitleResponseDto> UpdateUserInvoiceTitleAsync(
            Guid id, UpdateUserInvoiceTitleRequestDto input)
        {
            // The route id selects the title; the DTO holds the new values.
            return await _userInvoiceTitlesAppService.UpdateUserInvoiceTitleAsync(id, input).ConfigureAwait(false);
        }

        /// <summary>
        ///     根据id删除用户发票抬头
        /// </summary>
        [Authorize("Shop.UserInvoiceTitles.Delete")]
        [HttpDelete("{id}")]
        public async Task<DeleteUserInvoiceTitleResponseDto> DeleteUserInvoiceTitleAsync(Guid id)
        {
            return await _userInvoiceTitlesAppService.DeleteUserInvoiceTitleAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        ///     设置用户发票抬头是否为默认
        /// </summary>
        [Authorize("Shop.UserInvoiceTitles.Update")]
        [HttpPut("default/{id}")]
        public async Task<UserInvoiceTitleIsDefaultResponseDto> UserInvoiceTitleIsDefaultAsync(
            Guid id, UserInvoiceTitleIsDefaultRequestDto input)
        {
            // The controller only passes the id and request DTO. Whether other titles lose their
            // default is left to the service.
            return await _userInvoiceTitlesAppService.UserInvoiceTitleIsDefaultAsync(id, input).ConfigureAwait(false);
        }
    }
}
