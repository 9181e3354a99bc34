/*
 * Marketing shapes in four namespaces: Shop.Dto holds GroupSolitaire create, update, page, publish
 * and response types; Marketing.Dto.Admin holds admin GroupSolitaire wrappers and order pages,
 * activity pages, and probability games with prizes and records; Marketing.Dto.Public and
 * Marketing.Dto re-expose admin types for public and user endpoints. Most responses are empty
 * subclasses of one base so endpoints keep separate names while sharing fields, and class names
 * repeat across namespaces, so references need a namespace prefix.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Shop.Dto
{
    /// <summary>
    /// Price here is set per GroupSolitaire and is separate from the SKU's own GoodsSkuDto.Price.
    /// </summary>
    public class GroupSolitaireSkuDto
    {
        public Guid SkuId { get; set; }
        public decimal Price { get; set; }
    }

    public class CreateShopGroupSolitaireRequestDto
    {
        public string Title { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Starts empty so an omitted SKU list binds as an empty collection.
        /// </summary>
        public List<GroupSolitaireSkuDto> Skus { get; set; } = [];
    }

    public class UpdateShopGroupSolitaireRequestDto : CreateShopGroupSolitaireRequestDto { }

    /// <summary>
    /// Extends the create request with the owner UserId, IsPublic, Status, Id and CreationTime.
    /// </summary>
    public class GetShopGroupSolitaireResponseDto : CreateShopGroupSolitaireRequestDto
    {
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
        public bool IsPublic { get; set; }
        public EnableStatus Status { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class GetShopGroupSolitairePageResponseDto : GetShopGroupSolitaireResponseDto { }
    public class CreateShopGroupSolitaireResponseDto : GetShopGroupSolitaireResponseDto { }
    public class UpdateShopGroupSolitaireResponseDto : GetShopGroupSolitaireResponseDto { }
    public class DeleteShopGroupSolitaireResponseDto : GetShopGroupSolitaireResponseDto { }
    public class PubilcShopGroupSolitaireResponseDto : GetShopGroupSolitaireResponseDto { }

    public class GetShopGroupSolitairePageRequestDto : PagedAndSortedResultRequestDto
    {
        public string Title { get; set; }
    }

    /// <summary>
    /// Carries the target Id in the body together with the new IsPublic value.
    /// </summary>
    public class PubilcShopGroupSolitaireRequestDto
    {
        public Guid Id { get; set; }
        public bool IsPublic { get; set; }
    }

    /// <summary>
    /// Exposes the user-side distribution member record under the Shop.Dto namespace.
    /// </summary>
    public class DistributionUserInfoResponseDto : Distribution.Dto.DistributionGroupsUserDto { }
}

namespace QuaviNia.XTime.Shop.Marketing.Dto.Admin
{
    /// <summary>
    /// Same name as its Shop.Dto base; the prefix reaches that base from inside Marketing.Dto.Admin
    /// and keeps its Title filter.
    /// </summary>
    public class GetShopGroupSolitairePageRequestDto : Shop.Dto.GetShopGroupSolitairePageRequestDto { }
    public class GetShopGroupSolitairePageResponseDto : Shop.Dto.GetShopGroupSolitaireResponseDto { }
    public class GetShopGroupSolitaireResponseDto : Shop.Dto.GetShopGroupSolitaireResponseDto { }
    public class UpdateShopGroupSolitaireStatusResponseDto : Shop.Dto.GetShopGroupSolitaireResponseDto { }

    public class GetShopGroupSolitaireOrdersPageRequestDto : PagedAndSortedResultRequestDto
    {
        /// <summary>
        /// Non-nullable, so each request names one GroupSolitaire.
        /// </summary>
        public Guid GroupSolitaireId { get; set; }
    }

    /// <summary>
    /// Order rows reuse the total-order info type from Shop.Dto.ShopOrder.
    /// </summary>
    public class GetShopGroupSolitaireOrdersPageResponseDto : Shop.Dto.ShopOrder.GetTotalOrderInfoResponseDto { }

    public class CreateShopActivityPageRequestDto
    {
        public string Title { get; set; }
        public string Content { get; set; }
    }

    public class UpdateShopActivityPageRequestDto : CreateShopActivityPageRequestDto { }

    /// <summary>
    /// IsPublished is absent from the create and update payloads and is set through
    /// UpdateShopActivityPageStatusRequestDto.
    /// </summary>
    public class GetShopActivityPageInfoResponseDto : CreateShopActivityPageRequestDto
    {
        public Guid Id { get; set; }
        public bool IsPublished { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class GetShopActivityPageResponseDto : GetShopActivityPageInfoResponseDto { }
    public class CreateShopActivityPageResponseDto : GetShopActivityPageInfoResponseDto { }
    public class UpdateShopActivityPageResponseDto : GetShopActivityPageInfoResponseDto { }
    public class DeleteShopActivityPageResponseDto : GetShopActivityPageInfoResponseDto { }
    public class UpdateShopActivityPageStatusResponseDto : GetShopActivityPageInfoResponseDto { }
    /// <summary>
    /// Copy returns a full page record, Id included.
    /// </summary>
    public class CopyShopActivityPageResponseDto : GetShopActivityPageInfoResponseDto { }

    public class GetShopActivityPageRequestDto : PagedAndSortedResultRequestDto
    {
        public string Title { get; set; }
    }

    public class UpdateShopActivityPageStatusRequestDto
    {
        public bool IsPublished { get; set; }
    }

    /// <summary>
    /// A prize with Stock and Probability; nothing in these types checks that a game's
    /// probabilities fall in a range or add up to any total.
    /// </summary>
    public class GamePrizesDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Stock { get; set; }
        public decimal Probability { get; set; }
    }

    public class CreateProbabilityGamesRequestDto
    {
        public string Name { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public EnableStatus Status { get; set; }
        /// <summary>
        /// Starts empty so a game posted without prizes binds an empty list.
        /// </summary>
        public List<GamePrizesDto> Prizes { get; set; } = [];
    }

    public class UpdateProbabilityGamesRequestDto : CreateProbabilityGamesRequestDto { }

    public class GetProbabilityGamesResponseDto : CreateProbabilityGamesRequestDto
    {
        public Guid Id { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class CreateProbabilityGamesResponseDto : GetProbabilityGamesResponseDto { }
    public class UpdateProbabilityGamesResponseDto : GetProbabilityGamesResponseDto { }
    public class UpdateProbabilityGamesStatusResponseDto : GetProbabilityGamesResponseDto { }
    public class GetProbabilityGamesPageResponseDto : GetProbabilityGamesResponseDto { }

    public class GetProbabilityGamesPageRequestDto : PagedAndSortedResultRequestDto
    {
        public string Name { get; set; }
    }

    public class GetProbabilityGameRecordsPageRequestDto : PagedAndSortedResultRequestDto
    {
        /// <summary>
        /// Nullable, so records can be listed without choosing a game.
        /// </summary>
        public Guid? GameId { get; set; }
    }

    public class GetProbabilityGameRecordsPageResponseDto
    {
        public Guid Id { get; set; }
        public Guid GameId { get; set; }
        public Guid UserId { get; set; }
        /// <summary>
        /// Nullable, so a record can have no prize id; PrizeName is a separate string.
        /// </summary>
        public Guid? PrizeId { get; set; }
        public string PrizeName { get; set; }
        public DateTime CreationTime { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.Marketing.Dto.Public
{
    /// <summary>
    /// Public endpoints read activity pages through this wrapper of the admin type.
    /// </summary>
    public class GetShopActivityPageInfoResponseDto : Admin.GetShopActivityPageInfoResponseDto { }
}

namespace QuaviNia.XTime.Shop.Marketing.Dto
{
    public class GetProbabilityGamesResponseDto : Admin.GetProbabilityGamesResponseDto { }
    /// <summary>
    /// In-progress games share the admin game shape, prizes included.
    /// </summary>
    public class GetInProgressProbabilityGamesResponseDto : Admin.GetProbabilityGamesResponseDto { }
    public class GetProbabilityGamePrizeResponseDto : Admin.GamePrizesDto { }
    public class GetProbabilityGamesUserRecordsResponseDto : Admin.GetProbabilityGameRecordsPageResponseDto { }
    public class GetProbabilityGamesUserRecordsRequestDto : PagedAndSortedResultRequestDto { }
    /// <summary>
    /// Only paging and sorting; no filters.
    /// </summary>
    public class GetInProgressProbabilityGamesRequestDto : PagedAndSortedResultRequestDto { }
}
