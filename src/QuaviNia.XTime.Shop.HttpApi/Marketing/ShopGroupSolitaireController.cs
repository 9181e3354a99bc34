/*
 * App-side endpoints under api/shop/app/group-solitaire for creating, reading, editing, deleting,
 * publishing and paging group solitaire records, and for reading distributor info, all forwarded
 * to IShopGroupSolitaireAppService. Reads need only the class policy Shop.ShopGroupSolitaire.
 * Create, update, delete and the publish toggle each add a Create, Update or Delete policy that
 * must hold together with the class policy. Several actions share the {id} template under
 * different verbs, and the literal routes page, public and user-info sit beside it and take
 * precedence over it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto;

namespace QuaviNia.XTime.Shop.Marketing;

/// <summary>
/// 拼团工具管理接口
/// </summary>
[RemoteService(Name = "Shop")]
[Area("shop")]
[Route($"api/shop/app/group-solitaire")]
[Authorize("Shop.ShopGroupSolitaire")]
public class ShopGroupSolitaireController : ShopController
{
    private readonly IShopGroupSolitaireAppService _shopGroupSolitaireAppService;

    public ShopGroupSolitaireController(IShopGroupSolitaireAppService shopGroupSolitaireAppService)
    {
        this._shopGroupSolitaireAppService = shopGroupSolitaireAppService;
    }

    /// <summary>
    /// 分页列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Route("page")]
    [HttpGet]
    public async Task<PagedResultDto<GetShopGroupSolitairePageResponseDto>> GetShopGroupSolitairePageAsync(GetShopGroupSolitairePageRequestDto input)
    {
        // Route and HttpGet split the template and the verb here; together they act the same as
        // HttpGet("page").
        return await _shopGroupSolitaireAppService.GetShopGroupSolitairePageAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 创建接拼
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopGroupSolitaire.Create")]
    [HttpPost]
    public async Task<CreateShopGroupSolitaireResponseDto> CreateShopGroupSolitaireAsync(CreateShopGroupSolitaireRequestDto input)
    {
        return await _shopGroupSolitaireAppService.CreateShopGroupSolitaireAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 编辑详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Route("{id}")]
    [HttpGet]
    public async Task<GetShopGroupSolitaireResponseDto> GetShopGroupSolitaireAsync(Guid id)
    {
        // Returns the edit view data for one record; the same id sent with PUT or DELETE reaches
        // the update or delete action instead.
        return await _shopGroupSolitaireAppService.GetShopGroupSolitaireAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 编辑
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopGroupSolitaire.Update")]
    [Route("{id}")]
    [HttpPut]
    public async Task<UpdateShopGroupSolitaireResponseDto> UpdateShopGroupSolitaireAsync(Guid id, UpdateShopGroupSolitaireRequestDto input)
    {
        return await _shopGroupSolitaireAppService.UpdateShopGroupSolitaireAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 删除(后端实现软删除)
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopGroupSolitaire.Delete")]
    [Route("{id}")]
    [HttpDelete]
    public async Task<DeleteShopGroupSolitaireResponseDto> DeleteShopGroupSolitaireAsync(Guid id)
    {
        return await _shopGroupSolitaireAppService.DeleteShopGroupSolitaireAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 设置发布或者取消
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [Authorize("Shop.ShopGroupSolitaire.Update")]
    [Route("public")]
    [HttpPut]
    public async Task<PubilcShopGroupSolitaireResponseDto> PubilcShopGroupSolitaireAsync(PubilcShopGroupSolitaireRequestDto input)
    {
        // For PUT, the literal public takes precedence over {id}, so this request never reaches
        // the update action. It reuses the Update policy rather than having a policy of its own.
        return await _shopGroupSolitaireAppService.PubilcShopGroupSolitaireAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取分销员信息
    /// </summary>
    /// <returns></returns>
    [Route("user-info")]
    [HttpGet]
    public async Task<DistributionUserInfoResponseDto> DistributionUserInfoAsync()
    {
        // Takes no parameters, so whatever identifies the distributor is resolved inside the
        // service. user-info is a literal segment and wins over {id} for GET.
        return await _shopGroupSolitaireAppService.DistributionUserInfoAsync().ConfigureAwait(false);
    }
}
