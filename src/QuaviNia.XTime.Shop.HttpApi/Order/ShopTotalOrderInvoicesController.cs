/*
 * Handles invoice requests for total orders under api/shop/app/total-order-invoices. It covers
 * applying for an invoice, querying the invoiceable amount, user changes and review-status
 * changes, paging a user's records, and reading one record. Each action forwards to
 * IShopTotalOrderInvoicesAppService and returns its result unchanged. The class requires
 * "Shop.ShopTotalOrderInvoices". The POST adds ".Create" and both PUTs add ".Update", so the user
 * change and the review-status change are guarded by the same permission.
 */
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Shop.Shop;
using QuaviNia.XTime.Shop.Shop.Dto.ShopTotalOrderInvoice;

namespace QuaviNia.XTime.Shop.Order;

[RemoteService(true, Name = "Shop"), Area("shop")]
[Authorize("Shop.ShopTotalOrderInvoices")]
[Route("api/shop/app/total-order-invoices")]
public class ShopTotalOrderInvoicesController : ShopController
{
    /// <summary>
    /// Assigned once in the constructor; it is the only collaborator the actions use.
    /// </summary>
    private readonly IShopTotalOrderInvoicesAppService _shopTotalOrderInvoicesAppService;

    public ShopTotalOrderInvoicesController(IShopTotalOrderInvoicesAppService shopTotalOrderInvoicesAppService)
    {
        _shopTotalOrderInvoicesAppService = shopTotalOrderInvoicesAppService;
    }

    /// <summary>
    /// 申请订单开票
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPost]
    [Authorize("Shop.ShopTotalOrderInvoices.Create")]
    public async Task<ShopTotalOrderInvoiceResponseDto> ShopTotalOrderInvoiceAsync(ShopTotalOrderInvoiceRequestDto input)
    {
        // POST on the route root; the application DTO goes to the service, which returns the
        // created invoice response.
        return await _shopTotalOrderInvoicesAppService.ShopTotalOrderInvoiceAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取订单可开票金额
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("invoice-amount")]
    public async Task<ShopTotalOrderInvoiceAmountResponseDto> ShopTotalOrderInvoiceAmountAsync(ShopTotalOrderInvoiceAmountRequestDto input)
    {
        // The invoice-amount literal outranks {id}, so this GET never reaches the record lookup.
        return await _shopTotalOrderInvoicesAppService.ShopTotalOrderInvoiceAmountAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 用户修改发票状态
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPut("{id}")]
    [Authorize("Shop.ShopTotalOrderInvoices.Update")]
    public async Task<UpdateShopTotalOrderInvoiceResponseDto> UpdateShopTotalOrderInvoiceAsync(Guid id, UpdateShopTotalOrderInvoiceRequestDto input)
    {
        // PUT {id} carries the user's change and PUT status/{id} carries the review-status change;
        // the paths differ, but the required policy is the same.
        return await _shopTotalOrderInvoicesAppService.UpdateShopTotalOrderInvoiceAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 修改发票审核状态
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpPut("status/{id}")]
    [Authorize("Shop.ShopTotalOrderInvoices.Update")]
    public async Task<UpdateShopTotalOrderInvoiceStatusResponseDto> UpdateShopTotalOrderInvoiceStatusAsync(Guid id, UpdateShopTotalOrderInvoiceStatusRequestDto input)
    {
        // The route id and the status DTO go to the service together; this action applies no
        // status rules of its own.
        return await _shopTotalOrderInvoicesAppService.UpdateShopTotalOrderInvoiceStatusAsync(id, input).ConfigureAwait(false);
    }

    /// <summary>
    /// 用户开票记录分页
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [HttpGet("page")]
    public async Task<PagedResultDto<ShopTotalOrderInvoicePageResponseDto>> ShopTotalOrderInvoicePageAsync(ShopTotalOrderInvoicePageRequestDto input)
    {
        // The page literal also outranks {id}, and the paged result passes through unchanged.
        return await _shopTotalOrderInvoicesAppService.ShopTotalOrderInvoicePageAsync(input).ConfigureAwait(false);
    }

    /// <summary>
    /// 订单开票记录
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet("{id}")]
    public async Task<ShopTotalOrderInvoiceInfoResponseDto> ShopTotalOrderInvoiceInfoAsync(Guid id)
    {
        // Loads one invoice record by the Guid taken from the route.
        return await _shopTotalOrderInvoicesAppService.ShopTotalOrderInvoiceInfoAsync(id).ConfigureAwait(false);
    }
}
