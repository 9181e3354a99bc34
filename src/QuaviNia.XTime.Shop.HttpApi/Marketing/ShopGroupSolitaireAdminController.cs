/*
 * Admin endpoints under api/shop/admin/group-solitaire that page, inspect and toggle the status of
 * group solitaire records and list their orders, each forwarding to
 * IShopGroupSolitaireAdminAppService. Every action needs Shop.Admin.ShopGroupSolitaire from the
 * class attribute, and the status change also requires its own Update policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;

namespace QuaviNia.XTime.Shop.Marketing;

/// <summary>
/// 拼团工具Admin管理接口
/// </summary>
[RemoteService(Name = "Shop")]
[Area("shop")]
[Route($"api/shop/admin/group-solitaire")]
[Authorize("Shop.Admin.ShopGroupSolitaire")]
public class ShopGroupSolitaireAdminController : ShopController
{
    private readonly IShopGroupSolitaireAdminAppService _shopGroupSolitaireAdminAppService;

    public ShopGroupSolitaireAdminController(IShopGroupSolitaireAdminAppService shopGroupSolitaireAdminAppService)
    {
        this._shopGroupSolitaireAdminAppService = shopGroupSolitaireAdminAppService;
    }

    /// <summary>
    /// 接力拼管理列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("page")]
    public async Task<PagedResultDto<GetShopGroupSolitairePageResponseDto>> GetShopGroupSolitairePageAsync(GetShopGroupSolitairePageRequestDto input)
    {
        // The literal segment page outranks the {id} template in routing, so GET page reaches this
        // action rather than the detail one.
        return await _shopGroupSolitaireAdminAppService.GetShopGroupSolitairePageAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 修改接力拼状态
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpPut("{id}")]
    [Authorize("Shop.Admin.ShopGroupSolitaire.Update")]
    public async Task<UpdateShopGroupSolitaireStatusResponseDto> UpdateShopGroupSolitaireStatusAsync(Guid id)
    {
        // Class and method Authorize attributes combine, so the caller must satisfy both
        // Shop.Admin.ShopGroupSolitaire and its Update policy. Only the id is sent, so the service
        // alone decides the new status.
        return await _shopGroupSolitaireAdminAppService.UpdateShopGroupSolitaireStatusAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 接力拼详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet("{id}")]
    public async Task<GetShopGroupSolitaireResponseDto> GetShopGroupSolitaireAsync(Guid id)
    {
        return await _shopGroupSolitaireAdminAppService.GetShopGroupSolitaireAsync(id).ConfigureAwait(false);
    }

    /// <summary>
    /// 接力拼的订单列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("order-list")]
    public async Task<PagedResultDto<GetShopGroupSolitaireOrdersPageResponseDto>> GetShopGroupSolitaireOrdersAsync(GetShopGroupSolitaireOrdersPageRequestDto input)
    {
        // order-list, like page, is a literal segment, so it is matched ahead of the {id}
        // template.
        return await _shopGroupSolitaireAdminAppService.GetShopGroupSolitaireOrdersAsync(input).ConfigureAwait(false);
    }
}
