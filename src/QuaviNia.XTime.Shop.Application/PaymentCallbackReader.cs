using System.Text.Json;
using Microsoft.AspNetCore.Http;

namespace QuaviNia.XTime.Shop;

public static class PaymentCallbackReader
{
    /// <summary>The trade number of a provider's callback body ({"tradeNo": "…"}), or null when the body has none.</summary>
    public static async Task<string> ReadTradeNoAsync(this IHttpContextAccessor httpContextAccessor)
    {
        try
        {
            using var body = await JsonDocument.ParseAsync(httpContextAccessor.HttpContext.Request.Body);
            return body.RootElement.GetProperty("tradeNo").GetString();
        }
        catch (Exception e) when (e is JsonException or KeyNotFoundException or InvalidOperationException)
        {
            return null;
        }
    }
}
