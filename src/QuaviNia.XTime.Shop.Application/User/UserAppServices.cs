/*
 * Serves a signed-in user's delivery addresses, invoice titles and wallet, and lets admins review
 * withdrawals. Addresses and titles are looked up only among the caller's own rows. Each save can
 * make one row the default by clearing the flag on the caller's others. The wallet isn't stored:
 * CapitalAccountAsync derives it from settled commissions and withdrawals, and the same figures
 * cap new withdrawal requests. An admin's approval or refusal therefore shifts money between
 * frozen, withdrawn and available.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.User.Dto;
using QuaviNia.XTime.Shop.User.Dto.Admin;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.User
{
    public class UserAddressesAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IUserAddressesAppService
    {
        public async Task<ResponseData<PagedResultDto<UserAddressesPageResponseDto>>> GetUserAddressesPageAsync(UserAddressesPageRequestDto input) =>
            new() { Data = await db.UserAddresses.Where(x => x.UserId == currentUser.Id).OrderByDescending(x => x.IsDefault).ThenByDescending(x => x.CreationTime)
                .ToPagedResultAsync<UserAddress, UserAddressesPageResponseDto>(input) };

        public async Task<ResponseData<UserAddressesCreateUpdateResponseDto>> CreateUserAddressesAsync(UserAddressesCreateRequestDto input)
        {
            // The address is tracked first, so SaveAsync's single save inserts it.
            var address = new UserAddress { Id = Guid.NewGuid(), UserId = currentUser.Id.Value };
            db.UserAddresses.Add(address);
            return await SaveAsync(address, input);
        }

        public async Task<ResponseData<UserAddressesCreateUpdateResponseDto>> UpdateUserAddressesAsync(Guid addressId, UserAddressesUpdateRequestDto input) =>
            await SaveAsync(await FindAsync(addressId), input);

        public async Task<ResponseData<UserAddressesCreateUpdateResponseDto>> DeleteUserAddressesAsync(Guid addressId)
        {
            var address = await FindAsync(addressId);
            db.UserAddresses.Remove(address);
            await db.SaveChangesAsync();
            return new() { Data = address.Adapt<UserAddressesCreateUpdateResponseDto>() };
        }

        public async Task<ResponseData<UserAddressesDto>> GetUserAddressesAsync(Guid addressId) => new() { Data = (await FindAsync(addressId)).Adapt<UserAddressesDto>() };

        private async Task<UserAddress> FindAsync(Guid id) =>
            await db.UserAddresses.FirstOrDefaultAsync(x => x.Id == id && x.UserId == currentUser.Id) ?? throw new UserFriendlyException("地址不存在");

        /// <summary>Checks the required fields; a new default clears the caller's old one.</summary>
        private async Task<ResponseData<UserAddressesCreateUpdateResponseDto>> SaveAsync(UserAddress address, UserAddressesCreateRequestDto input)
        {
            // Receiver name, phone and address are required on both create and update.
            if (string.IsNullOrWhiteSpace(input.ReceiverName) || string.IsNullOrWhiteSpace(input.ReceiverPhone) || string.IsNullOrWhiteSpace(input.Address))
                throw new UserFriendlyException("收货人、电话和地址不能为空");
            // Clearing runs on loaded, tracked rows and is saved together with this address.
            // Choosing not-default leaves the others untouched, so a user may end up with no
            // default.
            if (input.IsDefault)
                await db.UserAddresses.Where(x => x.UserId == currentUser.Id && x.Id != address.Id).ForEachAsync(x => x.IsDefault = false);
            input.Adapt(address);
            await db.SaveChangesAsync();
            return new() { Data = address.Adapt<UserAddressesCreateUpdateResponseDto>() };
        }
    }

    public class UserInvoiceTitlesAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IUserInvoiceTitlesAppService
    {
        /// <summary>
        /// Default title first, then newest.
        /// </summary>
        public async Task<PagedResultDto<UserInvoiceTitlesPageResponseDto>> UserInvoiceTitlesPageAsync(UserInvoiceTitlesPageRequestDto input) =>
            await db.UserInvoiceTitles.Where(x => x.UserId == currentUser.Id).OrderByDescending(x => x.IsDefault).ThenByDescending(x => x.CreationTime)
                .ToPagedResultAsync<UserInvoiceTitle, UserInvoiceTitlesPageResponseDto>(input);

        public async Task<UserInvoiceTitlesResponseDto> UserInvoiceTitleAsync(Guid id) => (await FindAsync(id)).Adapt<UserInvoiceTitlesResponseDto>();

        public async Task<CreateUserInvoiceTitleResponseDto> CreateUserInvoiceTitleAsync(CreateUserInvoiceTitleRequestDto input)
        {
            var title = new UserInvoiceTitle { Id = Guid.NewGuid(), UserId = currentUser.Id.Value };
            db.UserInvoiceTitles.Add(title);
            return (await SaveAsync(title, input)).Adapt<CreateUserInvoiceTitleResponseDto>();
        }

        public async Task<UpdateUserInvoiceTitleResponseDto> UpdateUserInvoiceTitleAsync(Guid id, UpdateUserInvoiceTitleRequestDto input) =>
            (await SaveAsync(await FindAsync(id), input)).Adapt<UpdateUserInvoiceTitleResponseDto>();

        public async Task<DeleteUserInvoiceTitleResponseDto> DeleteUserInvoiceTitleAsync(Guid id)
        {
            var title = await FindAsync(id);
            db.UserInvoiceTitles.Remove(title);
            await db.SaveChangesAsync();
            return title.Adapt<DeleteUserInvoiceTitleResponseDto>();
        }

        public async Task<UserInvoiceTitleIsDefaultResponseDto> UserInvoiceTitleIsDefaultAsync(Guid id, UserInvoiceTitleIsDefaultRequestDto input)
        {
            var title = await FindAsync(id);
            // Round-trips the stored title through the create request, so SaveAsync re-validates
            // it and re-maps the same fields, changing only the default flag.
            var change = title.Adapt<CreateUserInvoiceTitleRequestDto>();
            change.IsDefault = input.IsDefault;
            return (await SaveAsync(title, change)).Adapt<UserInvoiceTitleIsDefaultResponseDto>();
        }

        private async Task<UserInvoiceTitle> FindAsync(Guid id) =>
            await db.UserInvoiceTitles.FirstOrDefaultAsync(x => x.Id == id && x.UserId == currentUser.Id) ?? throw new UserFriendlyException("发票抬头不存在");

        /// <summary>Checks the title; a new default clears the caller's old one.</summary>
        private async Task<UserInvoiceTitle> SaveAsync(UserInvoiceTitle title, CreateUserInvoiceTitleRequestDto input)
        {
            if (string.IsNullOrWhiteSpace(input.Title)) throw new UserFriendlyException("发票抬头不能为空");
            if (input.IsDefault)
                await db.UserInvoiceTitles.Where(x => x.UserId == currentUser.Id && x.Id != title.Id).ForEachAsync(x => x.IsDefault = false);
            input.Adapt(title);
            await db.SaveChangesAsync();
            return title;
        }
    }

    public class UserCapitalAccountsAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IUserCapitalAccountsAppService
    {
        /// <summary>
        /// Uses the shared figures, so the balance shown matches the one withdrawals are checked
        /// against.
        /// </summary>
        public async Task<UserCapitalAccountsResponseDto> GetUserCapitalAccountsFunctionAsync() => await db.CapitalAccountAsync(currentUser.Id.Value);

        public async Task<PagedResultDto<UserCapitalAccountsBillPageResponseDto>> GetUserUserCapitalAccountsBillFunctionAsync(UserCapitalAccountsBillPageRequestDto input)
        {
            // Settled commissions become positive entries titled with their order number.
            var income = await db.DistributionCommissions.Where(x => x.InviterUserId == currentUser.Id && x.Status == CommissionStatus.Settled)
                .Select(x => new UserCapitalAccountsBillPageResponseDto { Id = x.Id, Title = "佣金 " + x.OrderNo, Amount = x.Amount, Time = x.SettledTime }).ToListAsync();
            // Approved withdrawals are negated so the bill reads as signed movements: a 50
            // commission and a 30 withdrawal show +50 and -30.
            var paidOut = await db.UserWithdrawals.Where(x => x.UserId == currentUser.Id && x.Status == ReviewStatus.Approved)
                .Select(x => new UserCapitalAccountsBillPageResponseDto { Id = x.Id, Title = "提现", Amount = -x.Amount, Time = x.ExamineTime }).ToListAsync();
            // Both lists are merged and sorted in memory, so paging and the total count cover the
            // full bill.
            return income.Concat(paidOut).OrderByDescending(x => x.Time).ToList().ToPagedResult(input);
        }

        public async Task<UserWithdrawalResponseDto> UserWithdrawalAsync(UserWithdrawalRequestDto input)
        {
            // Available already subtracts pending requests, so successive requests can't together
            // exceed the balance. Income 100, 20 pending and 30 approved leave 50, so a request of
            // 60 fails.
            if (input.Amount <= 0 || input.Amount > (await db.CapitalAccountAsync(currentUser.Id.Value)).Available) throw new UserFriendlyException("提现金额须大于0且不超过可用余额");
            // No status is set here, and the user name is copied for the admin list.
            var withdrawal = new UserWithdrawal { Id = Guid.NewGuid(), UserId = currentUser.Id.Value, UserName = currentUser.UserName, Amount = input.Amount };
            db.UserWithdrawals.Add(withdrawal);
            await db.SaveChangesAsync();
            return withdrawal.Adapt<UserWithdrawalResponseDto>();
        }

        public async Task<PagedResultDto<Dto.UserWithdrawalPageResponseDto>> GetUserWithdrawalPageFunctionAsync(Dto.UserWithdrawalPageRequestDto input) =>
            await db.UserWithdrawals.Where(x => x.UserId == currentUser.Id).WhereIf(input.Status.HasValue, x => x.Status == input.Status)
                .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<UserWithdrawal, Dto.UserWithdrawalPageResponseDto>(input);
    }

    public static class CapitalAccountQueries
    {
        /// <summary>Income is settled commission; pending withdrawals are frozen, approved ones withdrawn; the rest is available.</summary>
        public static async Task<UserCapitalAccountsResponseDto> CapitalAccountAsync(this ShopDbContext db, Guid userId)
        {
            // Pending and cancelled commissions and refused withdrawals add nothing to any figure.
            var income = await db.DistributionCommissions.Where(x => x.InviterUserId == userId && x.Status == CommissionStatus.Settled).SumAsync(x => x.Amount);
            var frozen = await db.UserWithdrawals.Where(x => x.UserId == userId && x.Status == ReviewStatus.Pending).SumAsync(x => x.Amount);
            var withdrawn = await db.UserWithdrawals.Where(x => x.UserId == userId && x.Status == ReviewStatus.Approved).SumAsync(x => x.Amount);
            return new UserCapitalAccountsResponseDto { TotalIncome = income, Frozen = frozen, Withdrawn = withdrawn, Available = income - frozen - withdrawn };
        }
    }
}

namespace QuaviNia.XTime.Shop.User.Admin
{
    public class UserWalletAdminAppService(ShopDbContext db) : ApplicationService, IUserWalletAdminAppService
    {
        public async Task<PagedResultDto<Dto.Admin.UserWithdrawalPageResponseDto>> GetUserWithdrawalPageAsync(Dto.Admin.UserWithdrawalPageRequestDto input) =>
            await db.UserWithdrawals.WhereIf(input.Status.HasValue, x => x.Status == input.Status).OrderByDescending(x => x.CreationTime)
                .ToPagedResultAsync<UserWithdrawal, Dto.Admin.UserWithdrawalPageResponseDto>(input);

        public async Task<UserWithdrawalExamineResponseDto> ExamineUserWithdrawalAsync(Guid id, UserWithdrawalExamineRequestDto input)
        {
            var withdrawal = await db.UserWithdrawals.FindAsync(id) ?? throw new UserFriendlyException("提现申请不存在");
            // A request is examined once, and only into a non-pending status. Approval moves its
            // amount from frozen to withdrawn, and refusal moves it back to available.
            if (withdrawal.Status != ReviewStatus.Pending || input.Status == ReviewStatus.Pending) throw new UserFriendlyException("该提现申请已审核");
            (withdrawal.Status, withdrawal.ExamineTime) = (input.Status, DateTime.Now);
            await db.SaveChangesAsync();
            return withdrawal.Adapt<UserWithdrawalExamineResponseDto>();
        }
    }
}
