/*
 * Provides admin management of probability games under api/shop/admin/probability-games: create,
 * update, paged list, detail, status change, prize list and participation record pages. Every
 * action forwards to the injected admin service and returns its result.
 * Shop.Admin.ProbabilityGames guards the whole class. Create also requires the Create policy, and
 * both update routes also require the Update policy.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Authorize("Shop.Admin.ProbabilityGames")]
    [Route("api/shop/admin/probability-games")]
    public class ProbabilityGamesAdminController(IProbabilityGamesAdminAppService probabilityGamesAdminAppService)
        : ShopController
    {
        protected readonly IProbabilityGamesAdminAppService _probabilityGamesAdminAppService =
            probabilityGamesAdminAppService;

        /// <summary>
        /// 创建概率小游戏
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.ProbabilityGames.Create")]
        [HttpPost]
        public async Task<CreateProbabilityGamesResponseDto> CreateProbabilityGamesAsync(
            CreateProbabilityGamesRequestDto input)
        {
            return await _probabilityGamesAdminAppService.CreateProbabilityGamesAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        /// 修改概率小游戏
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.ProbabilityGames.Update")]
        [HttpPut("{id}")]
        public async Task<UpdateProbabilityGamesResponseDto> UpdateProbabilityGamesAsync(Guid id,
            UpdateProbabilityGamesRequestDto input)
        {
            return await _probabilityGamesAdminAppService.UpdateProbabilityGamesAsync(id, input).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取概率小游戏分页列表
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpGet("page")]
        public async Task<PagedResultDto<GetProbabilityGamesPageResponseDto>> GetProbabilityGamesPageAsync(
            GetProbabilityGamesPageRequestDto input)
        {
            return await _probabilityGamesAdminAppService.GetProbabilityGamesPageAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取概率小游戏详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        public async Task<GetProbabilityGamesResponseDto> GetProbabilityGamesAsync(Guid id)
        {
            return await _probabilityGamesAdminAppService.GetProbabilityGamesAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        /// 修改概率小游戏状态
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Authorize("Shop.Admin.ProbabilityGames.Update")]
        [HttpPut("status/{id}")]
        public async Task<UpdateProbabilityGamesStatusResponseDto> UpdateProbabilityGamesStatusAsync(Guid id)
        {
            return await _probabilityGamesAdminAppService.UpdateProbabilityGamesStatusAsync(id)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// 查询游戏能抽取的奖品
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("prizes/{id}")]
        public async Task<List<GamePrizesDto>> GetProbabilityGamePrizesAsync(Guid id)
        {
            return await _probabilityGamesAdminAppService.GetProbabilityGamePrizesAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        /// 游戏参与记录列表
        /// </summary>
        /// <returns></returns>
        [HttpGet("records")]
        public async Task<PagedResultDto<GetProbabilityGameRecordsPageResponseDto>> GetProbabilityGameRecordsPageAsync(
            GetProbabilityGameRecordsPageRequestDto input)
        {
            return await _probabilityGamesAdminAppService.GetProbabilityGameRecordsPageAsync(input)
                .ConfigureAwait(false);
        }
    }
}
