/*
 * Serves the app-side probability game API under api/shop/app/probability-games: game detail,
 * prize detail, the caller's participation records and a paged list of in-progress games. The
 * class-level Shop.ProbabilityGames policy guards every action. Each action forwards to the
 * injected app service and returns its result unchanged.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Marketing.Dto;

namespace QuaviNia.XTime.Shop.Marketing
{
    [RemoteService(Name = "Shop")]
    [Area("shop")]
    [Authorize("Shop.ProbabilityGames")]
    [Route("api/shop/app/probability-games")]
    public class ProbabilityGamesController(IProbabilityGamesAppService probabilityGamesAppService)
        : ShopController
    {
        private readonly IProbabilityGamesAppService _probabilityGamesAppService = probabilityGamesAppService;

        /// <summary>
        /// 获取概率小游戏详情（App端）
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        public async Task<GetProbabilityGamesResponseDto> GetProbabilityGamesAsync(Guid id)
        {
            return await _probabilityGamesAppService.GetProbabilityGamesAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取奖品详情（App端）
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("prize/{id}")]
        public async Task<GetProbabilityGamePrizeResponseDto> GetProbabilityGamePrizeAsync(Guid id)
        {
            return await _probabilityGamesAppService.GetProbabilityGamePrizeAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        /// 用户参与游戏记录（我的游戏）
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpGet("records")]
        public async Task<PagedResultDto<GetProbabilityGamesUserRecordsResponseDto>> GetProbabilityGamesUserRecordsAsync(
            GetProbabilityGamesUserRecordsRequestDto input)
        {
            return await _probabilityGamesAppService.GetProbabilityGamesUserRecordsAsync(input).ConfigureAwait(false);
        }
        /// <summary>
        /// 获取进行中的概率游戏（主页列表，App端）
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpGet("in-progress")]
        public async Task<PagedResultDto<GetInProgressProbabilityGamesResponseDto>> GetInProgressProbabilityGamesAsync(
            GetInProgressProbabilityGamesRequestDto input)
        {
            return await _probabilityGamesAppService.GetInProgressProbabilityGamesAsync(input).ConfigureAwait(false);
        }
    }
}
