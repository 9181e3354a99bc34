/*
 * Supplier record; ShopDbContext gives Code a unique index, so no two suppliers can share a code.
 */
namespace QuaviNia.XTime.Shop.Entities;

public class Supplier
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public string Contact { get; set; }
    public string Phone { get; set; }
    public string Address { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}
