/*
 * Ties the application layer to the contracts, domain and PaymentStandInModule modules.
 */
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Shop;

[DependsOn(typeof(ShopApplicationContractsModule), typeof(ShopDomainModule), typeof(QuaviNia.Payment.PaymentStandInModule))]
public class ShopApplicationModule : AbpModule
{
}
