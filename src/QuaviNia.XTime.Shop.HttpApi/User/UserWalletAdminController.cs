/*
 * Gives admins the user-wallet withdrawal API under api/shop/admin/user-wallet. It offers a paged
 * withdrawal list and an examine action for one withdrawal, both forwarded to
 * IUserWalletAdminAppService. With no class-level policy, the list needs Shop.Admin.UserWithdrawal
 * and examining needs Shop.Admin.UserWithdrawal.Update.
 */
using QuaviNia.XTime.Shop.User.Admin;
using Microsoft.AspNetCore.Mvc;
using System;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Shop.User.Dto.Admin;
using Microsoft.AspNetCore.Http;

namespace QuaviNia.XTime.Shop.User
{
    /// <summary>
    ///     用户钱包个
    /// </summary>
    [Area("shop")]
    [RemoteService(Name = "Shop")]
    [Route("api/shop/admin/user-wallet")]
    public class UserWalletAdminController : ShopController
    {
        private readonly IUserWalletAdminAppService _userWalletAdminAppService;

        /// <summary>
        ///     用户钱包个
        /// </summary>
        public UserWalletAdminController(IUserWalletAdminAppService userWalletAdminAppService)
        {
            _userWalletAdminAppService = userWalletAdminAppService;
        }

        /// <summary>
        ///     用户提现列表
        /// </summary>
        [Authorize("Shop.Admin.UserWithdrawal")]
        [HttpGet("withdrawal/page")]
        public virtual async Task<PagedResultDto<UserWithdrawalPageResponseDto>> GetUserWithdrawalPageAsync(
            UserWithdrawalPageRequestDto input)
        {
            // Both actions are virtual, so a derived controller can override them.
            return await _userWalletAdminAppService.GetUserWithdrawalPageAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        ///     审核用户提现
        /// </summary>
        [Authorize("Shop.Admin.UserWithdrawal.Update")]
        [HttpPut("withdrawal/examine/{id}")]
        public virtual async Task<UserWithdrawalExamineResponseDto> ExamineUserWithdrawalAsync(
            Guid id, UserWithdrawalExamineRequestDto input)
        {
            // The route id selects the withdrawal being examined; the body carries the examination
            // input.
            return await _userWalletAdminAppService.ExamineUserWithdrawalAsync(id, input).ConfigureAwait(false);
        }
    }
}
