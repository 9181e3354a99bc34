/*
 * Lets admins create, read, update, delete and search suppliers, whose codes must be unique.
 * Create and update share SaveAsync, which validates name and code, checks the code against every
 * other supplier and only then copies the input on. Suppliers are looked up by id or by exact
 * code.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Supplier.Dto.Admin;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using SupplierEntity = QuaviNia.XTime.Shop.Entities.Supplier;

namespace QuaviNia.XTime.Shop.Supplier.Admin;

public class SupplierAdminAppService(ShopDbContext db) : ApplicationService, ISupplierAdminAppService
{
    public async Task<PagedResultDto<GetSupplierPageResponseDto>> GetSupplierPageAsync(GetSupplierPageRequestDto input)
    {
        // Each filter is a substring match and applies only when its text is given.
        var query = db.Suppliers
            .WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name))
            .WhereIf(!string.IsNullOrWhiteSpace(input.Code), x => x.Code.Contains(input.Code));
        return await query.OrderByDescending(x => x.CreationTime).ToPagedResultAsync<SupplierEntity, GetSupplierPageResponseDto>(input);
    }

    public async Task<CreateSupplierResponseDto> CreateSupplierAsync(CreateSupplierRequestDto input)
    {
        // The id is set first, so on create the uniqueness check in SaveAsync excludes no existing
        // row.
        var supplier = new SupplierEntity { Id = Guid.NewGuid() };
        // Validation runs before the supplier is tracked, so a rejected create adds nothing.
        await SaveAsync(supplier, input);
        db.Suppliers.Add(supplier);
        await db.SaveChangesAsync();
        return supplier.Adapt<CreateSupplierResponseDto>();
    }

    public async Task<UpdateSupplierResponseDto> UpdateSupplierAsync(Guid id, UpdateSupplierRequestDto input)
    {
        var supplier = await FindAsync(id);
        // The update request goes through the create request's checks and mapping.
        await SaveAsync(supplier, input);
        await db.SaveChangesAsync();
        return supplier.Adapt<UpdateSupplierResponseDto>();
    }

    public async Task<DeleteSupplierResponseDto> DeleteSupplierAsync(Guid id)
    {
        var supplier = await FindAsync(id);
        db.Suppliers.Remove(supplier);
        await db.SaveChangesAsync();
        return supplier.Adapt<DeleteSupplierResponseDto>();
    }

    public async Task<GetSupplierResponseDto> GetSupplierAsync(Guid id) => (await FindAsync(id)).Adapt<GetSupplierResponseDto>();

    public async Task<GetSupplierResponseDto> GetSupplierByCodeAsync(string code) =>
        (await db.Suppliers.FirstOrDefaultAsync(x => x.Code == code) ?? throw new UserFriendlyException("供应商不存在")).Adapt<GetSupplierResponseDto>();

    private async Task<SupplierEntity> FindAsync(Guid id) =>
        await db.Suppliers.FindAsync(id) ?? throw new UserFriendlyException("供应商不存在");

    /// <summary>Checks the name and the code's uniqueness, then copies the input onto the supplier.</summary>
    private async Task SaveAsync(SupplierEntity supplier, CreateSupplierRequestDto input)
    {
        if (string.IsNullOrWhiteSpace(input.Name) || string.IsNullOrWhiteSpace(input.Code))
            throw new UserFriendlyException("供应商名称和编码不能为空");
        // Excluding the supplier's own id lets an update keep its code: S1 saving code A passes,
        // but another supplier already holding A makes it fail.
        if (await db.Suppliers.AnyAsync(x => x.Code == input.Code && x.Id != supplier.Id))
            throw new UserFriendlyException("供应商编码已存在");
        input.Adapt(supplier);
    }
}
