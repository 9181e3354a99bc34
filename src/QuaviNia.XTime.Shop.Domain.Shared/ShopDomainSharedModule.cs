/*
 * Adds ShopResource to ABP's localization resource registry while services are configured, so
 * later modules can look it up by type.
 */
using QuaviNia.XTime.Shop.Localization;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Shop;

public class ShopDomainSharedModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options => options.Resources.Add<ShopResource>());
    }
}
