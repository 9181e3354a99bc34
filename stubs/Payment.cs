// Stand-in for the payment providers (WeChat Pay "wx", BaoFu "baofu", UnionPay cloud flash pay "ysf"; billing
// services, not rebuilt): it takes payment orders and answers unpaid for them. Only a test's own in-process
// call to MarkPaid marks a trade paid; no route, setting or start does.
using System.Collections.Concurrent;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace QuaviNia.Payment;

public class PaymentTrade
{
    public string AppId { get; set; }
    public string TradeNo { get; set; }
    public decimal Amount { get; set; }
    public string Subject { get; set; }
    public string PrepayId { get; set; }
    public bool Paid { get; set; }
}

public class PaymentStandIn
{
    private readonly ConcurrentDictionary<string, PaymentTrade> _trades = new();

    public PaymentTrade CreateTrade(string appId, decimal amount, string subject)
    {
        if (appId is not ("wx" or "baofu" or "ysf")) throw new UserFriendlyException("不支持的支付方式");
        var trade = new PaymentTrade { AppId = appId, TradeNo = $"{appId}{Guid.NewGuid():N}", Amount = amount, Subject = subject, PrepayId = Guid.NewGuid().ToString("N") };
        return _trades[trade.TradeNo] = trade;
    }

    /// <summary>The provider's answer for a trade: null when it doesn't know it.</summary>
    public PaymentTrade Query(string appId, string tradeNo) =>
        tradeNo != null && _trades.TryGetValue(tradeNo, out var trade) && trade.AppId == appId ? trade : null;

    /// <summary>For tests only: the provider reports the trade paid.</summary>
    public void MarkPaid(string tradeNo) => _trades[tradeNo].Paid = true;
}

public class PaymentStandInModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context) => context.Services
        .AddSingleton<PaymentStandIn>().AddSingleton<BaoFu.Payment.BaoFuStandIn>().AddSingleton<LinkedMall.LinkedMallStandIn>();
}
