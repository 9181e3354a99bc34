/*
 * Admins keep per-site sign-in rules and points-mall activities with their SKUs, and shoppers sign
 * in daily or backfill earlier days of this month. Each sign-in earns the points of the site's
 * rule with the highest day not above the streak that sign-in reaches. Shoppers also browse
 * activity SKUs, which appear only while the activity is enabled, inside its time window and with
 * listed goods. Admin status and time edits therefore change what shoppers see.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Service.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.PointsMall;
using QuaviNia.XTime.Shop.Shop.Dto.ShopSignIn;
using QuaviNia.XTime.Shop.Web.Sites.Dto.Admin;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace QuaviNia.XTime.Shop.Service.Admin
{
    public class ShopSignInRulesAdminAppService(ShopDbContext db) : ApplicationService, IShopSignInRulesAdminAppService
    {
        public async Task<List<GetSignInRulesResponseDto>> GetSignInRulesAsync(string siteCode) =>
            (await db.SignInRules.Where(x => x.SiteCode == siteCode).OrderBy(x => x.Day).ToListAsync()).Adapt<List<GetSignInRulesResponseDto>>();

        public async Task<SignInRulesResponseDto> SignInRulesAsync(SignInRulesRequestDto input)
        {
            // Rejects a blank site code, a day below 1, negative points or repeated days; days 1,
            // 3, 3 give 2 distinct days against 3 rules and fail.
            if (string.IsNullOrWhiteSpace(input.SiteCode) || input.Rules.Any(x => x.Day < 1 || x.Points < 0) || input.Rules.DistinctBy(x => x.Day).Count() != input.Rules.Count)
                throw new UserFriendlyException("请填写站点编码和不重复的签到天数及积分");
            // The site's rules are replaced as a whole in one save, and an empty rule list clears
            // them.
            db.SignInRules.RemoveRange(db.SignInRules.Where(x => x.SiteCode == input.SiteCode));
            db.SignInRules.AddRange(input.Rules.Select(x => new SignInRule { SiteCode = input.SiteCode, Day = x.Day, Points = x.Points }));
            await db.SaveChangesAsync();
            // The rules are read back from the store so the reply is ordered by day.
            return new SignInRulesResponseDto { SiteCode = input.SiteCode, Rules = await GetSignInRulesAsync(input.SiteCode) };
        }
    }

    public class ShopPointsMallActivityAdminAppService(ShopDbContext db) : ApplicationService, IShopPointsMallActivityAdminAppService
    {
        /// <summary>
        /// The name filters by substring only when given, and Skus are included so the mapped page
        /// can show them.
        /// </summary>
        public async Task<PagedResultDto<GetShopPointsMallActivityPageResponseDto>> GetShopPointsMallActivityPageAsync(GetShopPointsMallActivityPageRequestDto input) =>
            await db.PointsMallActivities.Include(x => x.Skus).WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name))
                .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<PointsMallActivity, GetShopPointsMallActivityPageResponseDto>(input);

        public async Task<CreateShopPointsMallActivityResponseDto> CreateShopPointsMallActivityAsync(CreateShopPointsMallActivityRequestDto input)
        {
            var activity = new PointsMallActivity { Id = Guid.NewGuid() };
            // The new activity is tracked before SaveAsync, so its single save inserts it together
            // with the SKUs.
            db.PointsMallActivities.Add(activity);
            return (await SaveAsync(activity, input)).Adapt<CreateShopPointsMallActivityResponseDto>();
        }

        /// <summary>
        /// The update request is passed where the create request is expected, so both go through
        /// the same checks and mapping.
        /// </summary>
        public async Task<UpdateShopPointsMallActivityResponseDto> UpdateShopPointsMallActivityAsync(Guid id, UpdateShopPointsMallActivityRequestDto input) =>
            (await SaveAsync(await FindAsync(id), input)).Adapt<UpdateShopPointsMallActivityResponseDto>();

        public async Task<GetShopPointsMallActivityResponseDto> GetShopPointsMallActivityAsync(Guid id) => (await FindAsync(id)).Adapt<GetShopPointsMallActivityResponseDto>();

        public async Task<UpdateShopPointsMallActivityStatusResponseDto> UpdateShopPointsMallActivityStatusAsync(Guid id, UpdateShopPointsMallActivityStatusRequestDto input)
        {
            var activity = await FindAsync(id);
            // Any status is accepted; enabling still leaves the time window and goods status to
            // decide what is on offer.
            activity.Status = input.Status;
            await db.SaveChangesAsync();
            return activity.Adapt<UpdateShopPointsMallActivityStatusResponseDto>();
        }

        public async Task<GetShopPointsMallActivityDataResponseDto> GetShopPointsMallActivityDataAsync(Guid id)
        {
            // Also loads each SKU's goods, which FindAsync does not.
            var activity = await db.PointsMallActivities.Include(x => x.Skus).ThenInclude(x => x.Sku.Goods).FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("积分活动不存在");
            return activity.Adapt<GetShopPointsMallActivityDataResponseDto>();
        }

        private async Task<PointsMallActivity> FindAsync(Guid id) =>
            await db.PointsMallActivities.Include(x => x.Skus).FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("积分活动不存在");

        private async Task<PointsMallActivity> SaveAsync(PointsMallActivity activity, CreateShopPointsMallActivityRequestDto input)
        {
            // Duplicates are dropped so the existence count compares like with like: SKUs A, A, B
            // give 2 ids, and if only A exists the count is 1 and the request fails.
            var skuIds = input.Skus.Select(x => x.SkuId).Distinct().ToList();
            // End must be strictly after start, points positive and stock zero or more.
            if (string.IsNullOrWhiteSpace(input.Name) || input.StartTime >= input.EndTime || input.Skus.Any(x => x.Points <= 0 || x.Stock < 0))
                throw new UserFriendlyException("请填写名称、有效时间、积分和库存");
            if (await db.GoodsSkus.CountAsync(x => skuIds.Contains(x.Id)) != skuIds.Count) throw new UserFriendlyException("商品SKU不存在");
            var skus = input.Skus.Select(x => x.Adapt<PointsMallActivitySku>()).ToList();
            // Copies the input onto the activity before its SKU list is replaced with fresh rows
            // built from the input.
            input.Adapt(activity);
            activity.Skus = skus;
            await db.SaveChangesAsync();
            return activity;
        }
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    public class ShopSignInAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IShopSignInAppService
    {
        public async Task<List<ShopSignInResponseDto>> ShopSignInAsync(ShopSignInRequestDto input) =>
            [(await SignAsync(DateTime.Today, input.SiteCode, false)).Adapt<ShopSignInResponseDto>()];

        public async Task<GetSignInfoResponseDto> GetSignInfoAsync()
        {
            var mine = await db.UserSignIns.Where(x => x.UserId == currentUser.Id).ToListAsync();
            var signedToday = mine.Any(x => x.Date == DateTime.Today);
            // Points total every sign-in. The streak ends today if today is signed, otherwise
            // yesterday, so an unsigned morning still shows the running streak. Example: signed on
            // the 3rd to 5th and today is the unsigned 6th, so counting starts at the 5th and the
            // streak is 3.
            return new GetSignInfoResponseDto
            {
                Points = mine.Sum(x => x.Points), SignedToday = signedToday,
                Streak = StreakAt(mine.Select(x => x.Date).ToList(), DateTime.Today.AddDays(signedToday ? 0 : -1))
            };
        }

        public async Task<List<GetMonthSignInResponseDto>> GetMonthSignInAsync(GetMonthSignInRequestDto input) =>
            (await db.UserSignIns.Where(x => x.UserId == currentUser.Id && x.Date.Year == input.Year && x.Date.Month == input.Month)
                .OrderBy(x => x.Date).ToListAsync()).Adapt<List<GetMonthSignInResponseDto>>();

        public async Task<SupplementSignInResponseDto> SupplementSignInAsync(SupplementSignInRequestDto input)
        {
            var date = input.Date.Date;
            // Only a past day of the current month qualifies: on the 15th the 10th passes, while
            // the 15th itself or any day of last month fails. Taking Date drops the time so it
            // matches stored days.
            if (date >= DateTime.Today || date.Month != DateTime.Today.Month || date.Year != DateTime.Today.Year) throw new UserFriendlyException("只能补签本月之前的日期");
            return (await SignAsync(date, input.SiteCode, true)).Adapt<SupplementSignInResponseDto>();
        }

        /// <summary>Signs the day once, credited the site's points for the streak day it reaches.</summary>
        private async Task<UserSignIn> SignAsync(DateTime date, string siteCode, bool isSupplement)
        {
            var dates = await db.UserSignIns.Where(x => x.UserId == currentUser.Id).Select(x => x.Date).ToListAsync();
            // Each day can be signed once, whether on time or backfilled.
            if (dates.Contains(date)) throw new UserFriendlyException("该日期已签到");
            // The new date is added before counting so the streak includes it. Days signed after
            // it don't count, because the count runs backward.
            var day = StreakAt([.. dates, date], date);
            // With rules for days 1, 3 and 7, a streak of 5 picks day 3's points; with no rule at
            // or below the streak the sign-in earns 0.
            var rule = await db.SignInRules.Where(x => x.SiteCode == siteCode && x.Day <= day).OrderByDescending(x => x.Day).FirstOrDefaultAsync();
            var signIn = new UserSignIn { Id = Guid.NewGuid(), UserId = currentUser.Id.Value, Date = date, Day = day, Points = rule?.Points ?? 0, IsSupplement = isSupplement };
            db.UserSignIns.Add(signIn);
            await db.SaveChangesAsync();
            return signIn;
        }

        /// <summary>The number of consecutive signed days ending on the given day.</summary>
        private static int StreakAt(List<DateTime> dates, DateTime day)
        {
            // Walks back from the day while each earlier date is present: dates 4, 5 and 6 ending
            // on 6 give 3, and an unsigned day gives 0. Matching is exact, so stored dates must
            // carry no time.
            var streak = 0;
            while (dates.Contains(day.AddDays(-streak))) streak++;
            return streak;
        }
    }

    public class ShopPointsMallAppService(ShopDbContext db) : ApplicationService, IShopPointsMallAppService
    {
        /// <summary>
        /// Both bounds of the activity window are inclusive, and goods are included for mapping.
        /// </summary>
        private IQueryable<PointsMallActivitySku> OnOffer => db.PointsMallActivitySkus.Include(x => x.Sku.Goods)
            .Where(x => x.Activity.Status == EnableStatus.Enabled && x.Activity.StartTime <= DateTime.Now && x.Activity.EndTime >= DateTime.Now
                && x.Sku.Goods.Status == GoodsStatus.Listed);

        public async Task<PagedResultDto<GetPointsMallGoodsPageResponseDto>> GetPointsMallGoodsPageAsync(GetPointsMallGoodsPageRequestDto input) =>
            await OnOffer.OrderBy(x => x.Points).ToPagedResultAsync<PointsMallActivitySku, GetPointsMallGoodsPageResponseDto>(input);

        /// <summary>
        /// The id is the activity SKU's, and it resolves only while that SKU is on offer.
        /// </summary>
        public async Task<GetPointsMallGoodsResponseDto> GetPointsMallGoodsAsync(GetPointsMallGoodsRequestDto input) =>
            (await OnOffer.FirstOrDefaultAsync(x => x.Id == input.Id) ?? throw new UserFriendlyException("积分商品不存在或不在活动中")).Adapt<GetPointsMallGoodsResponseDto>();
    }
}
