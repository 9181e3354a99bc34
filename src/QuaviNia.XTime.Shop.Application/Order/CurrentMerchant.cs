using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Shop.Order;

/// <summary>Tells the merchant from a customer on routes that both reach with one permission.</summary>
public class CurrentMerchant(IHttpContextAccessor httpContextAccessor, IAuthorizationService authorizationService) : ITransientDependency
{
    public async Task<bool> IsMerchantAsync() =>
        (await authorizationService.AuthorizeAsync(httpContextAccessor.HttpContext.User, "Shop.Admin.ShopOrders")).Succeeded;
}
