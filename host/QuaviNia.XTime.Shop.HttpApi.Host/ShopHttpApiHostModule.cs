/*
 * Root module; its DependsOn list pulls in the HTTP API, application, domain and
 * SignInStandInModule modules.
 */
using QuaviNia.XTime.Shop.Stubs;
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Shop;

[DependsOn(typeof(ShopHttpApiModule), typeof(ShopApplicationModule), typeof(ShopDomainModule), typeof(SignInStandInModule))]
public class ShopHttpApiHostModule : AbpModule
{
}
