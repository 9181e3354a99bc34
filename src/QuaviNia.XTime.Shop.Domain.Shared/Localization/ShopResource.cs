/*
 * Empty marker class whose type keys the shop's localization resource.
 */
namespace QuaviNia.XTime.Shop.Localization;

public class ShopResource
{
}
