/*
 * Marketing activities and their per-SKU configurations are managed by admins and shown to
 * shoppers while running. The admin service validates requests, maps them onto new or tracked
 * entities with Mapster and saves once per call. Public and shopper services read through the
 * MarketingQueries extensions. These keep only enabled activities whose window contains the
 * current local time and, for configurations, only SKUs whose goods are listed. Lookups that miss
 * throw a UserFriendlyException.
 */
using Mapster;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Entities;
using QuaviNia.XTime.Shop.Goods;
using QuaviNia.XTime.Shop.Goods.Public.Dto;
using QuaviNia.XTime.Shop.Marketing;
using QuaviNia.XTime.Shop.Marketing.Dto.Admin;
using QuaviNia.XTime.Shop.Marketing.Dto.Public;
using QuaviNia.XTime.Shop.Shop.Dto.ShopMarketing;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace QuaviNia.XTime.Shop.Marketing
{
    /// <summary>
    /// Activity create and update both pass through Check, and configuration create and update both
    /// pass through SaveConfigAsync, so each pair shares its rules.
    /// </summary>
    public class ShopMarketingAdminAppService(ShopDbContext db) : ApplicationService, IShopMarketingAdminAppService
    {
        public async Task<PagedResultDto<ShopMarketingPageResponseDto>> GetMarketingPageFunctionAsync(ShopMarketingPageRequestDto input) =>
            await db.Marketings.WhereIf(!string.IsNullOrWhiteSpace(input.Name), x => x.Name.Contains(input.Name))
                .WhereIf(input.Type.HasValue, x => x.Type == input.Type).OrderByDescending(x => x.CreationTime)
                .ToPagedResultAsync<ShopMarketing, ShopMarketingPageResponseDto>(input);

        public async Task<ShopMarketingDetailDto> GetMarketingDetailFunctionAsync(Guid id) => (await FindAsync(id)).Adapt<ShopMarketingDetailDto>();

        public async Task<ShopMarketingCreateUpdateResponseDto> AddMarketingFunctionAsync(ShopMarketingCreateDto input)
        {
            // Check either throws or returns the same input, so validation and mapping onto the
            // new entity happen in one expression.
            var marketing = Check(input).Adapt(new ShopMarketing { Id = Guid.NewGuid() });
            db.Marketings.Add(marketing);
            await db.SaveChangesAsync();
            return marketing.Adapt<ShopMarketingCreateUpdateResponseDto>();
        }

        public async Task<ShopMarketingCreateUpdateResponseDto> UpdateMarketingFunctionAsync(Guid id, ShopMarketingUpdateDto input)
        {
            // The update DTO is accepted by Check, which takes the create DTO, so the same name
            // and time rules apply before Adapt writes onto the tracked entity.
            var marketing = Check(input).Adapt(await FindAsync(id));
            await db.SaveChangesAsync();
            return marketing.Adapt<ShopMarketingCreateUpdateResponseDto>();
        }

        public async Task<ShopMarketingCreateUpdateResponseDto> UpdateMarketingStatusFunctionAsync(Guid id, ShopMarketingStatusUpdateDto input)
        {
            var marketing = await FindAsync(id);
            marketing.Status = input.Status;
            await db.SaveChangesAsync();
            return marketing.Adapt<ShopMarketingCreateUpdateResponseDto>();
        }

        public async Task<ShopMarketingConfigCreateUpdateResponseDto> AddMarketingConfigFunctionAsync(ShopMarketingConfigCreateDto input)
        {
            // The configuration is added to the context first; SaveConfigAsync validates and fills
            // it before the only SaveChangesAsync.
            var config = new ShopMarketingConfig { Id = Guid.NewGuid() };
            db.MarketingConfigs.Add(config);
            return await SaveConfigAsync(config, input);
        }

        public async Task<ShopMarketingConfigCreateUpdateResponseDto> UpdateMarketingConfigFunctionAsync(Guid id, ShopMarketingConfigUpdateDto input) =>
            await SaveConfigAsync(await FindConfigAsync(id), input);

        /// <summary>
        /// The SKU and its goods are included for mapping; MarketingId is an optional filter, and
        /// rows sort by SKU code.
        /// </summary>
        public async Task<PagedResultDto<ShopMarketingConfigPageResponseDto>> GetMarketingConfigPageFunctionAsync(ShopMarketingConfigPageRequestDto input) =>
            await db.MarketingConfigs.Include(x => x.Sku.Goods).WhereIf(input.MarketingId.HasValue, x => x.MarketingId == input.MarketingId)
                .OrderBy(x => x.Sku.Code).ToPagedResultAsync<ShopMarketingConfig, ShopMarketingConfigPageResponseDto>(input);

        public async Task<ShopMarketingConfigDetailDto> GetMarketingConfigDetailFunctionAsync(Guid id) => (await FindConfigAsync(id)).Adapt<ShopMarketingConfigDetailDto>();

        /// <summary>
        /// Loads an activity with every configuration and each one's SKU and goods, with no
        /// running-window filter, unlike the public reads.
        /// </summary>
        public async Task<GetMarketingDataResponseDto> GetMarketingDataAsync(Guid id) =>
            (await db.Marketings.Include(x => x.Configs).ThenInclude(x => x.Sku.Goods).FirstOrDefaultAsync(x => x.Id == id)
                ?? throw new UserFriendlyException("营销活动不存在")).Adapt<GetMarketingDataResponseDto>();

        /// <summary>
        /// Only SKUs of listed goods are offered; SkuPage is then applied with the same request
        /// before paging.
        /// </summary>
        public async Task<PagedResultDto<MarketingGoodsSkuPageResponseDto>> MarketingGoodsAsync(MarketingGoodsPageRequestDto input) =>
            await db.GoodsSkus.Where(x => x.Goods.Status == GoodsStatus.Listed).SkuPage(input)
                .ToPagedResultAsync<ShopGoodsSku, MarketingGoodsSkuPageResponseDto>(input);

        private async Task<ShopMarketing> FindAsync(Guid id) => await db.Marketings.FindAsync(id) ?? throw new UserFriendlyException("营销活动不存在");

        private async Task<ShopMarketingConfig> FindConfigAsync(Guid id) =>
            await db.MarketingConfigs.Include(x => x.Sku.Goods).FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("营销配置不存在");

        /// <summary>
        /// A blank name or a start time not strictly before the end time is rejected.
        /// </summary>
        private static ShopMarketingCreateDto Check(ShopMarketingCreateDto input) =>
            string.IsNullOrWhiteSpace(input.Name) || input.StartTime >= input.EndTime ? throw new UserFriendlyException("请填写名称和有效的活动时间") : input;

        private async Task<ShopMarketingConfigCreateUpdateResponseDto> SaveConfigAsync(ShopMarketingConfig config, ShopMarketingConfigCreateDto input)
        {
            // The activity is loaded first, so an unknown MarketingId fails before the value
            // checks, and its Type decides whether the group-size rule applies.
            var marketing = await FindAsync(input.MarketingId);
            if (input.ActivityPrice < 0 || input.Stock < 0 || input.LimitCount < 0) throw new UserFriendlyException("价格、库存和限购不能为负数");
            // A GroupBuy configuration with GroupSize 1 fails, while other activity types accept
            // any group size.
            if (marketing.Type == MarketingType.GroupBuy && input.GroupSize < 2) throw new UserFriendlyException("拼团人数至少为2");
            // The SKU is loaded with its goods and attached before the mapping, so the response
            // built below can read them.
            config.Sku = await db.GoodsSkus.Include(x => x.Goods).FirstOrDefaultAsync(x => x.Id == input.SkuId) ?? throw new UserFriendlyException("商品SKU不存在");
            input.Adapt(config);
            await db.SaveChangesAsync();
            return config.Adapt<ShopMarketingConfigCreateUpdateResponseDto>();
        }
    }

    public class ShopMarketingPublicAppService(ShopDbContext db) : ApplicationService, IShopMarketingPublicAppService
    {
        public async Task<List<GetShopMarketingListResponseDto>> GetShopMarketingListAsync(GetShopMarketingListRequestDto input)
        {
            // The filtered Include keeps only configurations for the requested goods, and the
            // Where drops activities with none, so each returned activity lists only that goods'
            // SKUs.
            var marketings = await db.Marketings.Running().Include(x => x.Configs.Where(c => c.Sku.GoodsId == input.GoodsId)).ThenInclude(x => x.Sku.Goods)
                .Where(x => x.Configs.Any(c => c.Sku.GoodsId == input.GoodsId)).ToListAsync();
            return marketings.Adapt<List<GetShopMarketingListResponseDto>>();
        }

        public async Task<ShopGoodsBySKUResponseDto> GetShopMarketingGoodsAsync(Guid id)
        {
            // RunningGoods makes a configuration of a stopped activity or unlisted goods fail the
            // same way as a missing id.
            var config = await db.MarketingConfigs.RunningGoods().FirstOrDefaultAsync(x => x.Id == id) ?? throw new UserFriendlyException("活动商品不存在");
            var goods = await db.FindGoodsAsync(config.Sku.GoodsId, true);
            // The goods' SKU list is cut down to the configured SKU before mapping, so the detail
            // shows only the SKU sold at the activity price.
            goods.Skus = goods.Skus.Where(x => x.Id == config.SkuId).ToList();
            return new ShopGoodsBySKUResponseDto { Goods = [goods.Adapt<GoodsDetailDto>()], ActivityPrice = config.ActivityPrice };
        }

        /// <summary>
        /// Group-buy configurations from running activities, with the activity ending soonest
        /// first.
        /// </summary>
        public async Task<PagedResultDto<GetShopMarketingGroupBuyPageResponseDto>> GetShopMarketingGroupBuyPageAsync(GetShopMarketingGroupBuyPageRequestDto input) =>
            await db.MarketingConfigs.RunningGoods(MarketingType.GroupBuy).OrderBy(x => x.Marketing.EndTime)
                .ToPagedResultAsync<ShopMarketingConfig, GetShopMarketingGroupBuyPageResponseDto>(input);

        public async Task<GetShopMarketingGroupBuyResponseDto> GetShopMarketingGroupBuyAsync(Guid id) =>
            (await db.MarketingConfigs.RunningGoods(MarketingType.GroupBuy).FirstOrDefaultAsync(x => x.Id == id)
                ?? throw new UserFriendlyException("拼团不存在")).Adapt<GetShopMarketingGroupBuyResponseDto>();
    }

    /// <summary>
    /// Both filters use DateTime.Now with inclusive bounds, so an activity whose EndTime equals the
    /// current time still counts as running; a null type in RunningGoods keeps every type.
    /// </summary>
    public static class MarketingQueries
    {
        /// <summary>Enabled activities within their time window.</summary>
        public static IQueryable<ShopMarketing> Running(this IQueryable<ShopMarketing> marketings) =>
            marketings.Where(x => x.Status == EnableStatus.Enabled && x.StartTime <= DateTime.Now && x.EndTime >= DateTime.Now);

        /// <summary>The configured SKUs of listed goods in running activities, of the given type if any.</summary>
        public static IQueryable<ShopMarketingConfig> RunningGoods(this IQueryable<ShopMarketingConfig> configs, MarketingType? type = null) =>
            configs.Include(x => x.Marketing).Include(x => x.Sku.Goods)
                .Where(x => x.Marketing.Status == EnableStatus.Enabled && x.Marketing.StartTime <= DateTime.Now && x.Marketing.EndTime >= DateTime.Now)
                .Where(x => x.Sku.Goods.Status == GoodsStatus.Listed)
                .WhereIf(type.HasValue, x => x.Marketing.Type == type);
    }
}

namespace QuaviNia.XTime.Shop.Shop
{
    public class ShopMarketingAppService(ShopDbContext db) : ApplicationService, IShopMarketingAppService
    {
        /// <summary>
        /// Extra-buy configurations from running activities with listed goods, cheapest activity
        /// price first.
        /// </summary>
        public async Task<PagedResultDto<ShopMarketingExtraBuyPageResponseDto>> ObtainShopMarketingExtraBuyPageFunctionAsync(ShopMarketingExtraBuyPageRequestDto input) =>
            await db.MarketingConfigs.RunningGoods(MarketingType.ExtraBuy).OrderBy(x => x.ActivityPrice)
                .ToPagedResultAsync<ShopMarketingConfig, ShopMarketingExtraBuyPageResponseDto>(input);
    }
}
