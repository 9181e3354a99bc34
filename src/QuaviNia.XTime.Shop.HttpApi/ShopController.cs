/*
 * Base for the shop controllers, tying their localization to ShopResource through
 * LocalizationResource.
 */
using QuaviNia.XTime.Shop.Localization;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Localization;

namespace QuaviNia.XTime.Shop;

/* Inherit your controllers from this class.
 */
public abstract class ShopController : AbpControllerBase
{
    protected ShopController()
    {
        LocalizationResource = typeof(ShopResource);
    }
}
