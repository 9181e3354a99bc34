/*
 * Registers the HTTP API layer as an ABP module. It adds this assembly's controllers to MVC and
 * makes ShopResource inherit texts from AbpUiResource.
 */
using Microsoft.Extensions.DependencyInjection;
using QuaviNia.XTime.Shop.Localization;
using Localization.Resources.AbpUi;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using Volo.Abp.AspNetCore.Mvc;

namespace QuaviNia.XTime.Shop;

/// <summary>
/// ABP initializes both listed modules before this one.
/// </summary>
[DependsOn(
    typeof(ShopApplicationContractsModule),
    typeof(AbpAspNetCoreMvcModule))]
public class ShopHttpApiModule : AbpModule
{
    public ShopHttpApiModule()
    {
    }

    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        PreConfigure<IMvcBuilder>(mvcBuilder =>
        {
            // IfNotExists avoids adding the assembly twice when another module has already
            // registered it.
            mvcBuilder.AddApplicationPartIfNotExists(typeof(ShopHttpApiModule).Assembly);
        });
    }
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options =>
        {
            // Keys missing from ShopResource fall back to AbpUiResource.
            options.Resources
                .Get<ShopResource>()
                .AddBaseTypes(
                    typeof(AbpUiResource)
                );
        });
    }
}
