using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Shop.Distribution;

/// <summary>Commission on invitees' orders: made when paid, settled when received, cancelled when refunded.</summary>
public class DistributionCommissionManager(ShopDbContext db) : ITransientDependency
{
    /// <summary>The buyer's inviter, an approved and enabled distributor in a group, earns the paid amount × the group's rate.</summary>
    public async Task CreateAsync(ShopTotalOrder total)
    {
        var relation = await db.DistributionRelationships.FirstOrDefaultAsync(x => x.UserId == total.UserId);
        var inviter = relation == null ? null : await db.DistributionUsers.Include(x => x.Group).FirstOrDefaultAsync(x => x.UserId == relation.InviterUserId
            && x.ReviewStatus == ReviewStatus.Approved && x.Status == EnableStatus.Enabled && x.Group != null);
        if (inviter == null) return;
        db.DistributionCommissions.Add(new DistributionCommission
        {
            Id = Guid.NewGuid(), InviterUserId = inviter.UserId, UserId = total.UserId, TotalOrderId = total.Id, OrderNo = total.OrderNo,
            OrderAmount = total.TotalAmount, Rate = inviter.Group.CommissionRate, Amount = Math.Round(total.TotalAmount * inviter.Group.CommissionRate, 2)
        });
    }

    /// <summary>Settles or cancels the order's pending commission.</summary>
    public async Task SetStatusAsync(Guid totalOrderId, CommissionStatus status) =>
        await db.DistributionCommissions.Where(x => x.TotalOrderId == totalOrderId && x.Status == CommissionStatus.Pending)
            .ForEachAsync(x => { x.Status = status; x.SettledTime = status == CommissionStatus.Settled ? DateTime.Now : null; });
}
