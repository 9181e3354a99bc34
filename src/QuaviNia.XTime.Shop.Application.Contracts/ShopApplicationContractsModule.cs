/*
 * Declares the ABP contracts module, depending on the shared domain module, plus constants for the
 * remote service and module names.
 */
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Shop;

[DependsOn(typeof(ShopDomainSharedModule))]
public class ShopApplicationContractsModule : AbpModule
{
}

public static class ShopRemoteServiceConsts
{
    public const string RemoteServiceName = "Shop";
    public const string ModuleName = "shop";
}
