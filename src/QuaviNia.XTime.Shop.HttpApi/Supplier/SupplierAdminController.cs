/*
 * Serves the admin supplier API under api/shop/admin/supplier: paged listing, create, update,
 * physical delete, and lookup by id or by code. Each action delegates to ISupplierAdminAppService.
 * The class-level Shop.Admin.Supplier policy covers every action and combines with the Create,
 * Update and Delete sub-policies on the writing actions, so those need both. Id routes bind a
 * Guid, while the code route passes the raw string segment.
 */
using QuaviNia.XTime.Shop.Supplier.Admin;
using Microsoft.AspNetCore.Mvc;
using System;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.Shop.Supplier.Dto.Admin;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace QuaviNia.XTime.Shop.Supplier
{
    /// <summary>
    ///     供应商 控制器 API
    /// </summary>
    [Area("shop")]
    [RemoteService(Name = "Shop")]
    [Authorize("Shop.Admin.Supplier")]
    [Route("api/shop/admin/supplier")]
    public class SupplierAdminController : ShopController
    {
        /// <summary>
        ///     供应商
        /// </summary>
        protected readonly ISupplierAdminAppService _supplierAdminAppService;


        /// <summary>
        ///     供应商 控制器 API 构造函数
        /// </summary>
        public SupplierAdminController(ISupplierAdminAppService supplierAdminAppService)
        {
            // The field is protected rather than private, so a derived controller can call the
            // service directly.
            _supplierAdminAppService = supplierAdminAppService;
        }

        /// <summary>
        ///     查询供应商分页列表
        /// </summary>
        [HttpGet("page")]
        public async Task<PagedResultDto<GetSupplierPageResponseDto>> GetSupplierPageAsync(
            GetSupplierPageRequestDto input)
        {
            return await _supplierAdminAppService.GetSupplierPageAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        ///     创建供应商
        /// </summary>
        [HttpPost]
        [Authorize("Shop.Admin.Supplier.Create")]
        public async Task<CreateSupplierResponseDto> CreateSupplierAsync(CreateSupplierRequestDto input)
        {
            return await _supplierAdminAppService.CreateSupplierAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        ///     根据id修改供应商
        /// </summary>
        [HttpPut("{id}")]
        [Authorize("Shop.Admin.Supplier.Update")]
        public async Task<UpdateSupplierResponseDto> UpdateSupplierAsync(Guid id, UpdateSupplierRequestDto input)
        {
            // The route id picks the supplier; the body carries the new values.
            return await _supplierAdminAppService.UpdateSupplierAsync(id, input).ConfigureAwait(false);
        }

        /// <summary>
        ///     物理删除供应商
        /// </summary>
        [HttpDelete("{id}")]
        [Authorize("Shop.Admin.Supplier.Delete")]
        public async Task<DeleteSupplierResponseDto> DeleteSupplierAsync(Guid id)
        {
            // Deletion needs the Delete sub-policy on top of the class policy. The service's
            // response DTO becomes the response body.
            return await _supplierAdminAppService.DeleteSupplierAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        ///     供应商
        /// </summary>
        [HttpGet("{id}")]
        public async Task<GetSupplierResponseDto> GetSupplierAsync(Guid id)
        {
            return await _supplierAdminAppService.GetSupplierAsync(id).ConfigureAwait(false);
        }

        /// <summary>
        ///     通过code获取供应商
        /// </summary>
        [HttpGet("code/{code}")]
        public async Task<GetSupplierResponseDto> GetSupplierByCodeAsync(string code)
        {
            // GET {id} and GET code/{code} cannot clash, because the code lookup has an extra
            // literal segment.
            return await _supplierAdminAppService.GetSupplierByCodeAsync(code).ConfigureAwait(false);
        }
    }
}
