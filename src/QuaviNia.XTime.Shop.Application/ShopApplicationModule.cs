using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Shop;

[DependsOn(typeof(ShopApplicationContractsModule), typeof(ShopDomainModule))]
public class ShopApplicationModule : AbpModule
{
}
