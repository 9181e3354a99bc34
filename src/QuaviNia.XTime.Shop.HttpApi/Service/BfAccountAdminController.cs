/*
 * Exposes HTTP endpoints under api/shop/admin/bf-account to open, query and modify Bf accounts and
 * to list registration applications. Each action passes its bound input unchanged to the injected
 * IBfAccountAdminService and returns that service's result. Opening creates a pre-registration,
 * and both the register callback and the real-time query are keyed by registerId. The callback
 * receives registerId as a route string, while the query binds it as a Guid. There is no
 * class-level policy, so each action names its own, and only the callback allows anonymous access.
 */
using QuaviNia.XTime.Shop.Service.Admin;
using QuaviNia.BaoFu.Payment.Dtos;
using Microsoft.AspNetCore.Mvc;
using System;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Shop.Service.Dto.Admin;

namespace QuaviNia.XTime.Shop.Service
{
    /// <summary>
    ///     宝付账户
    /// </summary>
    [Area("shop")]
    [RemoteService(Name = "Shop")]
    [Route("api/shop/admin/bf-account")]
    public class BfAccountAdminController : ShopController
    {
        /// <summary>
        /// The only dependency, set once in the constructor; every action forwards to it.
        /// </summary>
        private readonly IBfAccountAdminService _bfAccountAdminService;

        /// <summary>
        ///     宝付账户
        /// </summary>
        public BfAccountAdminController(IBfAccountAdminService bfAccountAdminService)
        {
            _bfAccountAdminService = bfAccountAdminService;
        }

        /// <summary>
        ///     开通宝付账号(预开通)
        /// </summary>
        [Authorize("Shop.Admin.BfAccount.Create")]
        [HttpPost("open")]
        public async Task<BfAccountCreateResponseDto> OpenAsync(BfAccountCreateRequestDto input)
        {
            return await _bfAccountAdminService.OpenAsync(input).ConfigureAwait(false);
        }
        /// <summary>
        ///     开通账号通知接口
        /// </summary>
        [AllowAnonymous]
        [HttpPost("register-call-back/{registerId}")]
        public async Task OpenNotifyAsync(string registerId)
        {
            // [AllowAnonymous] lets this route be called without a token. The registerId route
            // segment is the only value handed to the service.
            await _bfAccountAdminService.OpenNotifyAsync(registerId).ConfigureAwait(false);
        }

        /// <summary>
        ///     实时开户结果查询接口
        /// </summary>
        [Authorize("Shop.Admin.BfAccount")]
        [HttpGet("open/{registerId}")]
        public async Task<CreateAccountQueryResponseDto> QueryAsync(Guid registerId)
        {
            // Reading needs only the base Shop.Admin.BfAccount policy, whereas open and modify
            // need the Create and Update sub-policies.
            return await _bfAccountAdminService.QueryAsync(registerId).ConfigureAwait(false);
        }

        /// <summary>
        ///     修改账户信息
        /// </summary>
        [Authorize("Shop.Admin.BfAccount.Update")]
        [HttpPut("modify")]
        public async Task<AccountModifyResponseDto> ModifyAsync(BfAccountModifyRequestDto input)
        {
            return await _bfAccountAdminService.ModifyAsync(input).ConfigureAwait(false);
        }
        
        
        /// <summary>
        ///     宝付注册申请分页列表
        /// </summary>
        [Authorize("Shop.Admin.BfAccount")]
        [HttpGet("page")]
        public async Task<PagedResultDto<BfAccountCreatePageResponseDto>> GetPageAsync(BfAccountCreatePageRequestDto input)
        {
            return await _bfAccountAdminService.GetPageAsync(input).ConfigureAwait(false);
        }
    }
}
