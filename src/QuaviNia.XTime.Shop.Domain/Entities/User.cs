/*
 * Each user's saved addresses and invoice titles, and their withdrawal requests. UserId is a plain
 * Guid in each class, and the database does not check it.
 */
namespace QuaviNia.XTime.Shop.Entities;

public class UserAddress
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string ReceiverName { get; set; }
    public string ReceiverPhone { get; set; }
    /// <summary>
    /// Region and Address are separate here, while orders keep a single Address string from
    /// OrderAddress.
    /// </summary>
    public string Region { get; set; }
    public string Address { get; set; }
    public bool IsDefault { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

public class UserInvoiceTitle
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string Title { get; set; }
    public string TaxNumber { get; set; }
    public bool IsDefault { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}

/// <summary>提现: pending holds the amount frozen until staff approve (paid out) or refuse it.</summary>
public class UserWithdrawal
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public decimal Amount { get; set; }
    /// <summary>
    /// Uses ReviewStatus, the same enum as the review of a distributor application.
    /// </summary>
    public ReviewStatus Status { get; set; }
    public DateTime? ExamineTime { get; set; }
    public DateTime CreationTime { get; set; } = DateTime.Now;
}
