/*
 * Exposes a user's capital-account API under api/shop/app/capital-accounts: account summary, paged
 * bill details, a withdrawal request and paged withdrawal history. All calls go to
 * IUserCapitalAccountsAppService. There is no class-level policy, so each action names its own.
 * Reads need Shop.UserCapitalAccounts, and the withdrawal needs Shop.UserCapitalAccounts.Create.
 * Several actions map to service methods with different names, such as the Function-suffixed ones.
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
    ///     UserCapitalAccounts 控制器 API
    /// </summary>
    [Area("shop")]
    [RemoteService(Name = "Shop")]
    [Route("api/shop/app/capital-accounts")]
    public class UserCapitalAccountsController : ShopController
    {
        private readonly IUserCapitalAccountsAppService _userCapitalAccountsAppService;

        /// <summary>
        ///     UserCapitalAccounts 控制器 API 构造函数
        /// </summary>
        public UserCapitalAccountsController(IUserCapitalAccountsAppService userCapitalAccountsAppService)
        {
            _userCapitalAccountsAppService = userCapitalAccountsAppService;
        }


        /// <summary>
        ///     获取用户资金账户信息
        /// </summary>
        [Authorize("Shop.UserCapitalAccounts")]
        [HttpGet]
        public async Task<UserCapitalAccountsResponseDto> GetUserCapitalAccountsAsync()
        {
            // No input is passed, so the service determines whose account is read.
            return await _userCapitalAccountsAppService
                .GetUserCapitalAccountsFunctionAsync()
                .ConfigureAwait(false);
        }

        /// <summary>
        ///     获取用户账户明细
        /// </summary>
        [Authorize("Shop.UserCapitalAccounts")]
        [HttpGet("bill/page")]
        public async Task<PagedResultDto<UserCapitalAccountsBillPageResponseDto>>
            GetUserUserCapitalAccountsBillAsync(
                UserCapitalAccountsBillPageRequestDto input)
        {
            // Routing depends only on the bill/page template, not on the doubled User prefix that
            // both the action and the service method carry.
            return await _userCapitalAccountsAppService
                .GetUserUserCapitalAccountsBillFunctionAsync(input)
                .ConfigureAwait(false);
        }

        /// <summary>
        ///     用户提现
        /// </summary>
        [Authorize("Shop.UserCapitalAccounts.Create")]
        [HttpPost("withdrawal")]
        public async Task<UserWithdrawalResponseDto> UserWithdrawalAsync(
            UserWithdrawalRequestDto input)
        {
            // POST withdrawal and GET withdrawal/page share a prefix but differ in verb and
            // segment count, so they route separately.
            return await _userCapitalAccountsAppService
                .UserWithdrawalAsync(input)
                .ConfigureAwait(false);
        }
        /// <summary>
        ///     用户提现(分页)
        /// </summary>
        [Authorize("Shop.UserCapitalAccounts")]
        [HttpGet("withdrawal/page")]
        public async Task<PagedResultDto<UserWithdrawalPageResponseDto>> GetUserWithdrawalPageFunctionAsync(
            UserWithdrawalPageRequestDto input)
        {
            return await _userCapitalAccountsAppService
                .GetUserWithdrawalPageFunctionAsync(input)
                .ConfigureAwait(false);
        }
    }
}
