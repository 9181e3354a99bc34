/*
 * Declares the admin supplier service: paging with name and code filters, create, update and
 * delete by id, and reads by id or by code.
 */
using QuaviNia.XTime.Shop.Supplier.Dto.Admin;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Supplier.Admin;

public interface ISupplierAdminAppService : IApplicationService
{
    Task<PagedResultDto<GetSupplierPageResponseDto>> GetSupplierPageAsync(GetSupplierPageRequestDto input);
    Task<CreateSupplierResponseDto> CreateSupplierAsync(CreateSupplierRequestDto input);
    Task<UpdateSupplierResponseDto> UpdateSupplierAsync(Guid id, UpdateSupplierRequestDto input);
    Task<DeleteSupplierResponseDto> DeleteSupplierAsync(Guid id);
    Task<GetSupplierResponseDto> GetSupplierAsync(Guid id);
    /// <summary>
    /// Both reads return the same response type, so a caller gets the same fields whether it looks
    /// up by id or by code.
    /// </summary>
    Task<GetSupplierResponseDto> GetSupplierByCodeAsync(string code);
}
