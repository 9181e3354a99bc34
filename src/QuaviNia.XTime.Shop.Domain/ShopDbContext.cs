using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;

namespace QuaviNia.XTime.Shop;

public class ShopDbContext(DbContextOptions<ShopDbContext> options) : DbContext(options)
{
    public DbSet<Supplier> Suppliers => Set<Supplier>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Supplier>().HasIndex(x => x.Code).IsUnique();
    }
}
