/*
 * Shapes for the equity-card promoter program: in Marketing.Dto the user's promotion code,
 * statistics, level progress and invitee lists; in Marketing.Dto.Admin promoter, group,
 * group-member, user and level management. The statistics row carries invite, paid, sales and
 * commission figures with the reached level, and the ranked, friend, level-progress and admin
 * statistic views all extend it.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Marketing.Dto
{
    /// <summary>
    /// Holds only the code string.
    /// </summary>
    public class EquityCardDistributionUserCodesDto
    {
        public string Code { get; set; }
    }

    /// <summary>A promoter's figures and the level they reached.</summary>
    public class EquityCardUserStatisticsInfoDto
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public EnableStatus Status { get; set; }
        public int InviteCount { get; set; }
        /// <summary>
        /// PaidCount is kept separately from InviteCount; nothing here ties one to the other.
        /// </summary>
        public int PaidCount { get; set; }
        public decimal SalesAmount { get; set; }
        public decimal Commission { get; set; }
        public string LevelName { get; set; }
        /// <summary>
        /// Rank is an int, matching the Rank field on level create requests.
        /// </summary>
        public int LevelRank { get; set; }
    }

    public class EquityCardUserStatisticsInfoPageResponseDto : EquityCardUserStatisticsInfoDto { }
    public class EquityCardDistributionUserRelationshipFriendPageResponseDto : EquityCardUserStatisticsInfoDto { }

    public class EquityCardDistributionUserRelationshipDetailPageResponseDto : EquityCardUserStatisticsInfoDto
    {
        /// <summary>
        /// Adds a position in a ranking to the statistics row.
        /// </summary>
        public int Ranking { get; set; }
    }

    public class EquityCardUserLevelDetailInfoDto : EquityCardUserStatisticsInfoDto
    {
        /// <summary>
        /// The Next fields mirror the InviteCount and SalesAmount thresholds a level defines in
        /// EquityCardsDistributionLevelCreateRequestDto; the two thresholds are nullable and can be
        /// absent.
        /// </summary>
        public string NextLevelName { get; set; }
        public int? NextInviteCount { get; set; }
        public decimal? NextSalesAmount { get; set; }
    }

    public class EquityCardUserStatisticsInfoPageRequestDto : PagedAndSortedResultRequestDto
    {
        public string UserName { get; set; }
    }

    /// <summary>
    /// Both request types carry only paging and sorting.
    /// </summary>
    public class EquityCardDistributionUserRelationshipDetailRequestDto : PagedAndSortedResultRequestDto { }
    public class EquityCardDistributionUserRelationshipFriendRequestDto : PagedAndSortedResultRequestDto { }
}

namespace QuaviNia.XTime.Shop.Marketing.Dto.Admin
{
    public class EquityCardDistributionPromoterStatusChangeDto
    {
        public EnableStatus Status { get; set; }
    }

    /// <summary>
    /// Extends the status change, so a promoter is created with a Status as well as the user.
    /// </summary>
    public class EquityCardDistributionPromoterCreateDto : EquityCardDistributionPromoterStatusChangeDto
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>
    /// Adds Id and PromotionCode; the code is not part of the create payload.
    /// </summary>
    public class EquityCardDistributionPromoterCreateUpdateResponseDto : EquityCardDistributionPromoterCreateDto
    {
        public Guid Id { get; set; }
        public string PromotionCode { get; set; }
    }

    /// <summary>
    /// Admin statistics reuse the user-side request and row through the Dto. prefix.
    /// </summary>
    public class EquityCardDistributionStatisticPageRequestDto : Dto.EquityCardUserStatisticsInfoPageRequestDto { }
    public class EquityCardDistributionStatisticPageResponseDto : Dto.EquityCardUserStatisticsInfoDto { }

    public class EquityCardDistributionGroupsCreateRequestDto
    {
        public string Name { get; set; }
    }

    public class EquityCardDistributionGroupsUpdateRequestDto : EquityCardDistributionGroupsCreateRequestDto { }

    public class EquityCardDistributionGroupsResponseDto : EquityCardDistributionGroupsCreateRequestDto
    {
        public Guid Id { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class EquityCardDistributionGroupsCreateResponseDto : EquityCardDistributionGroupsResponseDto { }
    public class EquityCardDistributionGroupsPageResponseDto : EquityCardDistributionGroupsResponseDto { }
    public class EquityCardDistributionGroupsPageRequestDto : PagedAndSortedResultRequestDto
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Unpaged list filtered by Name, unlike the paged request above it.
    /// </summary>
    public class EquityCardDistributionGroupsListRequestDto
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// An update moves a member to another group and carries nothing else.
    /// </summary>
    public class EquityCardDistributionGroupsUserUpdateRequestDto
    {
        public Guid GroupId { get; set; }
    }

    public class EquityCardDistributionGroupsUserCreateRequestDto : EquityCardDistributionGroupsUserUpdateRequestDto
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>
    /// Adds Id, GroupName and CreationTime to the member create fields.
    /// </summary>
    public class EquityCardDistributionGroupsUserCreateResponseDto : EquityCardDistributionGroupsUserCreateRequestDto
    {
        public Guid Id { get; set; }
        public string GroupName { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class EquityCardDistributionGroupsUserPageResponseDto : EquityCardDistributionGroupsUserCreateResponseDto { }

    public class EquityCardDistributionGroupsUserPageRequestDto : PagedAndSortedResultRequestDto
    {
        /// <summary>
        /// Nullable, so the group filter can be left unset.
        /// </summary>
        public Guid? GroupId { get; set; }
    }

    public class EquityCardDistributionUserPageRequestDto : PagedAndSortedResultRequestDto
    {
        public string UserName { get; set; }
    }

    public class EquityCardDistributionUserPageResponseDto : EquityCardDistributionGroupsUserCreateResponseDto
    {
        /// <summary>
        /// PromoterStatus is nullable while IsPromoter is a plain bool.
        /// </summary>
        public bool IsPromoter { get; set; }
        public EnableStatus? PromoterStatus { get; set; }
    }

    /// <summary>
    /// A level holds its Rank, the InviteCount and SalesAmount figures, and a CommissionRate.
    /// </summary>
    public class EquityCardsDistributionLevelCreateRequestDto
    {
        public string Name { get; set; }
        public int Rank { get; set; }
        public int InviteCount { get; set; }
        public decimal SalesAmount { get; set; }
        public decimal CommissionRate { get; set; }
    }

    public class EquityCardsDistributionLevelUpdateRequestDto : EquityCardsDistributionLevelCreateRequestDto { }

    /// <summary>
    /// Response adds Id and CreationTime to the level fields.
    /// </summary>
    public class EquityCardDistributionLevelResponseDto : EquityCardsDistributionLevelCreateRequestDto
    {
        public Guid Id { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class EquityCardDistributionLevelsPageResponseDto : EquityCardDistributionLevelResponseDto { }
    public class EquityCardsDistributionLevelCreateResponseDto : EquityCardDistributionLevelResponseDto { }
    public class EquityCardsDistributionLevelUpdateResponseDto : EquityCardDistributionLevelResponseDto { }
    public class EquityCardsDistributionLevelDeleteResponseDto : EquityCardDistributionLevelResponseDto { }
    /// <summary>
    /// Only paging and sorting.
    /// </summary>
    public class EquityCardDistributionLevelsPageRequestDto : PagedAndSortedResultRequestDto { }
}
