/*
 * Registers ShopDbContext on SQLite with the "Default" connection string and creates the database
 * when the application starts.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Shop;

[DependsOn(typeof(ShopDomainSharedModule))]
public class ShopDomainModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddDbContext<ShopDbContext>((sp, options) =>
            options.UseSqlite(sp.GetRequiredService<IConfiguration>().GetConnectionString("Default")));
    }

    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        using var scope = context.ServiceProvider.CreateScope();
        // Makes the database and its tables only if the database does not exist yet; an existing
        // database gets no new tables or columns.
        scope.ServiceProvider.GetRequiredService<ShopDbContext>().Database.EnsureCreated();
    }
}
