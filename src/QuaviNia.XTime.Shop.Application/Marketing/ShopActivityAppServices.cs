/*
 * Application services over ShopDbContext create, list, toggle and remove three kinds of marketing
 * records: group solitaires with their SKU prices, activity pages with a published flag, and
 * probability games with prizes and play records. Admin services can reach any row by id. The
 * shopper-side services limit group solitaires and play records to the current user's id, and the
 * public service shows only published pages. Each write finds or creates a tracked entity, changes
 * it, calls SaveChangesAsync once and maps the result with Mapster's Adapt. Finders throw a
 * UserFriendlyException when nothing matches, and paged lists filter optionally by title or name
 * and sort newest first.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Marketing.Dto;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;
using AppDto = QuaviNia.XTime.Shop.Shop.Dto;
using GetProbabilityGamesResponseDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.GetProbabilityGamesResponseDto;
using GetShopGroupSolitairePageRequestDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.GetShopGroupSolitairePageRequestDto;
using GetShopGroupSolitairePageResponseDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.GetShopGroupSolitairePageResponseDto;
using GetShopGroupSolitaireResponseDto = QuaviNia.XTime.Shop.Marketing.Dto.Admin.GetShopGroupSolitaireResponseDto;

namespace QuaviNia.XTime.Shop.Marketing
{
    /// <summary>
    /// Admin view of group solitaires; unlike the shopper service, no lookup here filters by owner,
    /// so any solitaire can be read or toggled by its id.
    /// </summary>
    public class ShopGroupSolitaireAdminAppService(ShopDbContext db) : ApplicationService, IShopGroupSolitaireAdminAppService
    {
        /// <summary>
        /// Skus are included so the page DTO can be mapped with them; a blank or whitespace title
        /// skips the Contains filter and returns every row.
        /// </summary>
        public async Task<PagedResultDto<GetShopGroupSolitairePageResponseDto>> GetShopGroupSolitairePageAsync(GetShopGroupSolitairePageRequestDto input) =>
            await db.GroupSolitaires.Include(x => x.Skus).WhereIf(!string.IsNullOrWhiteSpace(input.Title), x => x.Title.Contains(input.Title))
                .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<ShopGroupSolitaire, GetShopGroupSolitairePageResponseDto>(input);

        public async Task<UpdateShopGroupSolitaireStatusResponseDto> UpdateShopGroupSolitaireStatusAsync(Guid id)
        {
            var solitaire = await FindAsync(id);
            // Enabled becomes Disabled and any other status becomes Enabled, so two calls in a row
            // restore the original value.
            solitaire.Status = solitaire.Status == EnableStatus.Enabled ? EnableStatus.Disabled : EnableStatus.Enabled;
            await db.SaveChangesAsync();
            return solitaire.Adapt<UpdateShopGroupSolitaireStatusResponseDto>();
        }

        public async Task<GetShopGroupSolitaireResponseDto> GetShopGroupSolitaireAsync(Guid id) => (await FindAsync(id)).Adapt<GetShopGroupSolitaireResponseDto>();

        /// <summary>
        /// Lists the total orders placed under one solitaire, each with its sub-orders and their
        /// goods, newest first; the solitaire id here is a required filter, not an optional one.
        /// </summary>
        public async Task<PagedResultDto<GetShopGroupSolitaireOrdersPageResponseDto>> GetShopGroupSolitaireOrdersAsync(GetShopGroupSolitaireOrdersPageRequestDto input) =>
            await db.TotalOrders.Include(x => x.Orders).ThenInclude(x => x.Goods).Where(x => x.GroupSolitaireId == input.GroupSolitaireId)
                .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<ShopTotalOrder, GetShopGroupSolitaireOrdersPageResponseDto>(input);

        /// <summary>
        /// Includes Skus so the mapped detail and toggle responses carry the SKU rows; a miss
        /// throws a user-friendly error.
        /// </summary>
        private async Task<ShopGroupSolitaire> FindAsync(Guid id) =>
            await db.GroupSolitaires.Include(x => x.Skus).FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("接力拼不存在");
    }

    /// <summary>
    /// Admin handling of activity pages; create and copy both go through AddAsync, so both give a
    /// new id and share the same title rule.
    /// </summary>
    public class ShopActivityPageAdminAppService(ShopDbContext db) : ApplicationService, IShopActivityPageAdminAppService
    {
        public async Task<PagedResultDto<GetShopActivityPageResponseDto>> GetShopActivityPageAsync(GetShopActivityPageRequestDto input) =>
            await db.ActivityPages.WhereIf(!string.IsNullOrWhiteSpace(input.Title), x => x.Title.Contains(input.Title))
                .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<ShopActivityPage, GetShopActivityPageResponseDto>(input);

        public async Task<CreateShopActivityPageResponseDto> CreateShopActivityPageAsync(CreateShopActivityPageRequestDto input) =>
            (await AddAsync(input.Title, input.Content)).Adapt<CreateShopActivityPageResponseDto>();

        public async Task<UpdateShopActivityPageResponseDto> UpdateShopActivityPageAsync(Guid id, UpdateShopActivityPageRequestDto input)
        {
            // The title is checked before the lookup, so a blank title fails even when the id does
            // not exist.
            if (string.IsNullOrWhiteSpace(input.Title)) throw new UserFriendlyException("标题不能为空");
            // Adapt copies the request onto the tracked entity and returns that same instance, so
            // SaveChangesAsync persists the edit without an explicit Update call.
            var page = input.Adapt(await FindAsync(id));
            await db.SaveChangesAsync();
            return page.Adapt<UpdateShopActivityPageResponseDto>();
        }

        public async Task<DeleteShopActivityPageResponseDto> DeleteShopActivityPageAsync(Guid id)
        {
            var page = await FindAsync(id);
            // This removes the page entity, unlike the shopper group solitaire delete, which only
            // sets IsDeleted.
            db.ActivityPages.Remove(page);
            await db.SaveChangesAsync();
            return page.Adapt<DeleteShopActivityPageResponseDto>();
        }

        public async Task<GetShopActivityPageInfoResponseDto> GetShopActivityPageInfoAsync(Guid id) => (await FindAsync(id)).Adapt<GetShopActivityPageInfoResponseDto>();

        public async Task<UpdateShopActivityPageStatusResponseDto> UpdateShopActivityPageStatusAsync(Guid id, UpdateShopActivityPageStatusRequestDto input)
        {
            var page = await FindAsync(id);
            // The flag is set from the request rather than toggled, so repeating the same call
            // leaves the same result.
            page.IsPublished = input.IsPublished;
            await db.SaveChangesAsync();
            return page.Adapt<UpdateShopActivityPageStatusResponseDto>();
        }

        public async Task<CopyShopActivityPageResponseDto> CopyShopActivityPageAsync(Guid id)
        {
            var page = await FindAsync(id);
            // Only Title and Content carry over to the copy, which is saved at once as a separate
            // page.
            return (await AddAsync(page.Title, page.Content)).Adapt<CopyShopActivityPageResponseDto>();
        }

        /// <summary>
        /// DbSet.FindAsync looks up by primary key and can return an already tracked instance
        /// without a query; a miss throws a user-friendly error.
        /// </summary>
        private async Task<ShopActivityPage> FindAsync(Guid id) => await db.ActivityPages.FindAsync(id) ?? throw new UserFriendlyException("微页面不存在");

        /// <summary>A new unpublished page.</summary>
        private async Task<ShopActivityPage> AddAsync(string title, string content)
        {
            // Copies reach this check too, so a source page with a blank title cannot be copied.
            if (string.IsNullOrWhiteSpace(title)) throw new UserFriendlyException("标题不能为空");
            var page = new ShopActivityPage { Id = Guid.NewGuid(), Title = title, Content = content };
            db.ActivityPages.Add(page);
            await db.SaveChangesAsync();
            return page;
        }
    }

    public class ShopActivityPagePublicAppService(ShopDbContext db) : ApplicationService, IShopActivityPagePublicAppService
    {
        /// <summary>
        /// Readers only get pages with IsPublished set; an unpublished page and an unknown id raise
        /// the same error, so the two cannot be told apart.
        /// </summary>
        public async Task<Dto.Public.GetShopActivityPageInfoResponseDto> GetShopActivityPageInfoAsync(Guid id) =>
            (await db.ActivityPages.FirstOrDefaultAsync(x => x.Id == id && x.IsPublished) ?? throw new UserFriendlyException("微页面不存在或未发布"))
                .Adapt<Dto.Public.GetShopActivityPageInfoResponseDto>();
    }

    public class ProbabilityGamesAdminAppService(ShopDbContext db) : ApplicationService, IProbabilityGamesAdminAppService
    {
        /// <summary>
        /// The game is added to the context before SaveAsync validates, fills and saves it in a
        /// single SaveChangesAsync.
        /// </summary>
        public async Task<CreateProbabilityGamesResponseDto> CreateProbabilityGamesAsync(CreateProbabilityGamesRequestDto input)
        {
            var game = new ProbabilityGame { Id = Guid.NewGuid() };
            db.ProbabilityGames.Add(game);
            return (await SaveAsync(game, input)).Adapt<CreateProbabilityGamesResponseDto>();
        }

        /// <summary>
        /// The update DTO is passed where SaveAsync takes the create DTO, so it carries the same
        /// fields; FindGameAsync loads Prizes so existing prizes can be matched by id.
        /// </summary>
        public async Task<UpdateProbabilityGamesResponseDto> UpdateProbabilityGamesAsync(Guid id, UpdateProbabilityGamesRequestDto input) =>
            (await SaveAsync(await db.FindGameAsync(id), input)).Adapt<UpdateProbabilityGamesResponseDto>();

        public async Task<PagedResultDto<GetProbabilityGamesPageResponseDto>> GetProbabilityGamesPageAsync(GetProbabilityGamesPageRequestDto input) =>
            await db.ProbabilityGames.Include(x => x.Prizes).WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name))
                .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<ProbabilityGame, GetProbabilityGamesPageResponseDto>(input);

        public async Task<GetProbabilityGamesResponseDto> GetProbabilityGamesAsync(Guid id) => (await db.FindGameAsync(id)).Adapt<GetProbabilityGamesResponseDto>();

        public async Task<UpdateProbabilityGamesStatusResponseDto> UpdateProbabilityGamesStatusAsync(Guid id)
        {
            var game = await db.FindGameAsync(id);
            game.Status = game.Status == EnableStatus.Enabled ? EnableStatus.Disabled : EnableStatus.Enabled;
            await db.SaveChangesAsync();
            return game.Adapt<UpdateProbabilityGamesStatusResponseDto>();
        }

        /// <summary>
        /// Prizes come loaded with the game and are filtered in memory; zero-stock prizes are
        /// dropped, so stocks 3, 0 and 5 return two prizes.
        /// </summary>
        public async Task<List<GamePrizesDto>> GetProbabilityGamePrizesAsync(Guid id) =>
            (await db.FindGameAsync(id)).Prizes.Where(x => x.Stock > 0).Adapt<List<GamePrizesDto>>();

        /// <summary>
        /// GameId is optional; without it, play records of every game are listed, newest first.
        /// </summary>
        public async Task<PagedResultDto<GetProbabilityGameRecordsPageResponseDto>> GetProbabilityGameRecordsPageAsync(GetProbabilityGameRecordsPageRequestDto input) =>
            await db.ProbabilityGameRecords.WhereIf(input.GameId.HasValue, x => x.GameId == input.GameId).OrderByDescending(x => x.CreationTime)
                .ToPagedResultAsync<ProbabilityGameRecord, GetProbabilityGameRecordsPageResponseDto>(input);

        /// <summary>Checks the name, window and prizes (stock not negative, probabilities summing to no more than 1), prizes kept by id.</summary>
        private async Task<ProbabilityGame> SaveAsync(ProbabilityGame game, CreateProbabilityGamesRequestDto input)
        {
            // StartTime must be strictly earlier than EndTime, so equal times are rejected.
            if (string.IsNullOrWhiteSpace(input.Name) || input.StartTime >= input.EndTime) throw new UserFriendlyException("请填写名称和有效的游戏时间");
            // Probabilities 0.2, 0.3 and 0.5 sum to 1 and pass, while 0.6 and 0.5 sum to 1.1 and
            // fail; any negative stock or probability fails whatever the sum.
            if (input.Prizes.Any(x => x.Stock < 0 || x.Probability < 0) || input.Prizes.Sum(x => x.Probability) > 1) throw new UserFriendlyException("奖品库存或概率无效");
            var prizes = input.Prizes.Select(x =>
            {
                // An input prize reuses the existing prize with the same non-empty id and keeps
                // its identity; an empty or unmatched id creates a new prize.
                var prize = game.Prizes.FirstOrDefault(p => p.Id == x.Id && x.Id != Guid.Empty) ?? new ProbabilityGamePrize();
                (prize.Name, prize.Stock, prize.Probability) = (x.Name, x.Stock, x.Probability);
                return prize;
            }).ToList();
            // Prizes is assigned after the mapping, so the list built above is what the game keeps
            // whatever the mapping set; existing prizes missing from the input are no longer in
            // the collection.
            input.Adapt(game);
            game.Prizes = prizes;
            await db.SaveChangesAsync();
            return game;
        }
    }

    /// <summary>
    /// Shopper-side game reads; play records are limited to the current user's id.
    /// </summary>
    public class ProbabilityGamesAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IProbabilityGamesAppService
    {
        public async Task<Dto.GetProbabilityGamesResponseDto> GetProbabilityGamesAsync(Guid id) => (await db.FindGameAsync(id)).Adapt<Dto.GetProbabilityGamesResponseDto>();

        /// <summary>
        /// Looks up one prize by primary key alone and returns it whatever its game or stock.
        /// </summary>
        public async Task<GetProbabilityGamePrizeResponseDto> GetProbabilityGamePrizeAsync(Guid id) =>
            (await db.ProbabilityGamePrizes.FindAsync(id) ?? throw new UserFriendlyException("奖品不存在")).Adapt<GetProbabilityGamePrizeResponseDto>();

        public async Task<PagedResultDto<GetProbabilityGamesUserRecordsResponseDto>> GetProbabilityGamesUserRecordsAsync(GetProbabilityGamesUserRecordsRequestDto input) =>
            await db.ProbabilityGameRecords.Where(x => x.UserId == currentUser.Id).OrderByDescending(x => x.CreationTime)
                .ToPagedResultAsync<ProbabilityGameRecord, GetProbabilityGamesUserRecordsResponseDto>(input);

        /// <summary>
        /// Lists only enabled games whose window contains the current local time, with both ends
        /// inclusive, and the game ending soonest comes first.
        /// </summary>
        public async Task<PagedResultDto<GetInProgressProbabilityGamesResponseDto>> GetInProgressProbabilityGamesAsync(GetInProgressProbabilityGamesRequestDto input) =>
            await db.ProbabilityGames.Include(x => x.Prizes)
                .Where(x => x.Status == EnableStatus.Enabled && x.StartTime <= DateTime.Now && x.EndTime >= DateTime.Now)
                .OrderBy(x => x.EndTime).ToPagedResultAsync<ProbabilityGame, GetInProgressProbabilityGamesResponseDto>(input);
    }

    public static class GameQueries
    {
        /// <summary>
        /// Shared by both game services; it always includes Prizes, so callers can read or replace
        /// them, and a miss throws a user-friendly error.
        /// </summary>
        public static async Task<ProbabilityGame> FindGameAsync(this ShopDbContext db, Guid id) =>
            await db.ProbabilityGames.Include(x => x.Prizes).FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("游戏不存在");
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    /// <summary>
    /// Every list and lookup here is filtered by the current user's id, so another user's solitaire
    /// behaves as not found.
    /// </summary>
    public class ShopGroupSolitaireAppService(ShopDbContext db, ICurrentUser currentUser) : ApplicationService, IShopGroupSolitaireAppService
    {
        public async Task<PagedResultDto<AppDto.GetShopGroupSolitairePageResponseDto>> GetShopGroupSolitairePageAsync(AppDto.GetShopGroupSolitairePageRequestDto input) =>
            await db.GroupSolitaires.Include(x => x.Skus).Where(x => x.UserId == currentUser.Id)
                .WhereIf(!string.IsNullOrWhiteSpace(input.Title), x => x.Title.Contains(input.Title))
                .OrderByDescending(x => x.CreationTime).ToPagedResultAsync<ShopGroupSolitaire, AppDto.GetShopGroupSolitairePageResponseDto>(input);

        public async Task<CreateShopGroupSolitaireResponseDto> CreateShopGroupSolitaireAsync(CreateShopGroupSolitaireRequestDto input)
        {
            // Called only as a gate: it throws unless the user has an approved distribution-user
            // record, and its result is discarded.
            await DistributionUserInfoAsync();
            var solitaire = new ShopGroupSolitaire { Id = Guid.NewGuid(), UserId = currentUser.Id.Value };
            db.GroupSolitaires.Add(solitaire);
            // The new solitaire is tracked before SaveAsync validates, fills and saves it.
            return (await SaveAsync(solitaire, input)).Adapt<CreateShopGroupSolitaireResponseDto>();
        }

        public async Task<AppDto.GetShopGroupSolitaireResponseDto> GetShopGroupSolitaireAsync(Guid id) => (await FindAsync(id)).Adapt<AppDto.GetShopGroupSolitaireResponseDto>();

        public async Task<UpdateShopGroupSolitaireResponseDto> UpdateShopGroupSolitaireAsync(Guid id, UpdateShopGroupSolitaireRequestDto input) =>
            (await SaveAsync(await FindAsync(id), input)).Adapt<UpdateShopGroupSolitaireResponseDto>();

        public async Task<DeleteShopGroupSolitaireResponseDto> DeleteShopGroupSolitaireAsync(Guid id)
        {
            var solitaire = await FindAsync(id);
            // Only IsDeleted is set; the entity is not removed from the context.
            solitaire.IsDeleted = true;
            await db.SaveChangesAsync();
            return solitaire.Adapt<DeleteShopGroupSolitaireResponseDto>();
        }

        public async Task<PubilcShopGroupSolitaireResponseDto> PubilcShopGroupSolitaireAsync(PubilcShopGroupSolitaireRequestDto input)
        {
            var solitaire = await FindAsync(input.Id);
            // IsPublic is set from the request, not toggled.
            solitaire.IsPublic = input.IsPublic;
            await db.SaveChangesAsync();
            return solitaire.Adapt<PubilcShopGroupSolitaireResponseDto>();
        }

        /// <summary>
        /// Group is included for the mapped response; a record whose review is not Approved counts
        /// as not being a distribution user.
        /// </summary>
        public async Task<DistributionUserInfoResponseDto> DistributionUserInfoAsync() =>
            (await db.DistributionUsers.Include(x => x.Group).FirstOrDefaultAsync(x => x.UserId == currentUser.Id && x.ReviewStatus == ReviewStatus.Approved)
                ?? throw new UserFriendlyException("还不是分销员")).Adapt<DistributionUserInfoResponseDto>();

        private async Task<ShopGroupSolitaire> FindAsync(Guid id) =>
            await db.GroupSolitaires.Include(x => x.Skus).FirstOrDefaultAsync(x => x.Id == id && x.UserId == currentUser.Id) ?? throw new UserFriendlyException("接力拼不存在");

        /// <summary>
        /// Shared by create and update; the update DTO is accepted where the create DTO is
        /// expected.
        /// </summary>
        private async Task<ShopGroupSolitaire> SaveAsync(ShopGroupSolitaire solitaire, CreateShopGroupSolitaireRequestDto input)
        {
            var skuIds = input.Skus.Select(x => x.SkuId).ToList();
            // Requires a title, a start strictly before the end, at least one SKU and no negative
            // price; the empty-list check runs before any database query.
            if (string.IsNullOrWhiteSpace(input.Title) || input.StartTime >= input.EndTime || skuIds.Count == 0 || input.Skus.Any(x => x.Price < 0))
                throw new UserFriendlyException("请填写标题、有效时间和商品价格");
            // Compares the count of existing SKU rows with the count of distinct requested ids, so
            // any unknown id fails, while repeated ids pass: A, A, B with both existing gives 2
            // against 2.
            if (await db.GoodsSkus.CountAsync(x => skuIds.Contains(x.Id)) != skuIds.Distinct().Count()) throw new UserFriendlyException("商品SKU不存在");
            solitaire.Title = input.Title;
            solitaire.StartTime = input.StartTime;
            solitaire.EndTime = input.EndTime;
            // The SKU list is rebuilt from the input each time, so an update replaces the earlier
            // entries rather than merging, and a repeated SkuId yields two entries.
            solitaire.Skus = input.Skus.Select(x => new ShopGroupSolitaireSku { SkuId = x.SkuId, Price = x.Price }).ToList();
            await db.SaveChangesAsync();
            return solitaire;
        }
    }
}
