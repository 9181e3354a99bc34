/*
 * Supplier data for the admin service. Every response type derives from the create body and adds
 * only an id and creation time, so a reply repeats name, code, contact, phone and address.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Supplier.Dto.Admin;

public class GetSupplierPageRequestDto : PagedAndSortedResultRequestDto
{
    public string Name { get; set; }
    public string Code { get; set; }
}

public class CreateSupplierRequestDto
{
    public string Name { get; set; }
    public string Code { get; set; }
    public string Contact { get; set; }
    public string Phone { get; set; }
    public string Address { get; set; }
}

public class UpdateSupplierRequestDto : CreateSupplierRequestDto { }

public class GetSupplierResponseDto : CreateSupplierRequestDto
{
    public Guid Id { get; set; }
    public DateTime CreationTime { get; set; }
}

public class GetSupplierPageResponseDto : GetSupplierResponseDto { }
public class CreateSupplierResponseDto : GetSupplierResponseDto { }
public class UpdateSupplierResponseDto : GetSupplierResponseDto { }
/// <summary>
/// The delete response carries the same fields as a read, so it has room for the removed supplier's
/// details.
/// </summary>
public class DeleteSupplierResponseDto : GetSupplierResponseDto { }
