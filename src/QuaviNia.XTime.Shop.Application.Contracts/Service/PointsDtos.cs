/*
 * Defines the data for sign-in rules, points-mall activities and sign-in records across admin and
 * customer namespaces. A sign-in rule is a day number paired with points, and a site's rule set
 * wraps a list of them. An activity holds a name, time window, status and a list of SKUs, each
 * with points and stock, and the customer goods types build on that SKU shape. Sign-in records
 * pair a date with day, points and a supplement flag, and the info type reports streak, points and
 * whether today is signed.
 */
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Web.Sites.Dto.Admin
{
    public class GetSignInRulesResponseDto
    {
        /// <summary>
        /// The same Day and Points pair serves as the read result and, through
        /// SignInRulesRequestDto.Rules, as the element saved.
        /// </summary>
        public int Day { get; set; }
        public int Points { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.Service.Dto.Admin
{
    public class SignInRulesRequestDto
    {
        public string SiteCode { get; set; }
        /// <summary>
        /// Rules starts as an empty list, so a body without rules binds to zero rules rather than
        /// null; the element type is reached by a partial path from the shared QuaviNia.XTime.Shop
        /// root.
        /// </summary>
        public List<Web.Sites.Dto.Admin.GetSignInRulesResponseDto> Rules { get; set; } = [];
    }

    public class SignInRulesResponseDto : SignInRulesRequestDto { }

    public class PointsMallActivitySkuDto
    {
        public Guid SkuId { get; set; }
        /// <summary>
        /// Points and Stock are ints with no bounds set here.
        /// </summary>
        public int Points { get; set; }
        public int Stock { get; set; }
    }

    public class CreateShopPointsMallActivityRequestDto
    {
        public string Name { get; set; }
        /// <summary>
        /// StartTime and EndTime are independent fields; nothing here requires the start to come
        /// before the end.
        /// </summary>
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public EnableStatus Status { get; set; }
        /// <summary>
        /// Skus starts empty, so an activity body without SKUs binds to an empty list.
        /// </summary>
        public List<PointsMallActivitySkuDto> Skus { get; set; } = [];
    }

    /// <summary>
    /// Update reuses the create body unchanged; the id travels as a separate argument.
    /// </summary>
    public class UpdateShopPointsMallActivityRequestDto : CreateShopPointsMallActivityRequestDto { }

    public class GetShopPointsMallActivityResponseDto : CreateShopPointsMallActivityRequestDto
    {
        public Guid Id { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class GetShopPointsMallActivityPageResponseDto : GetShopPointsMallActivityResponseDto { }
    public class CreateShopPointsMallActivityResponseDto : GetShopPointsMallActivityResponseDto { }
    public class UpdateShopPointsMallActivityResponseDto : GetShopPointsMallActivityResponseDto { }
    public class UpdateShopPointsMallActivityStatusResponseDto : GetShopPointsMallActivityResponseDto { }

    public class GetShopPointsMallActivityDataResponseDto : GetShopPointsMallActivityResponseDto
    {
        /// <summary>
        /// The new modifier hides the inherited Skus with richer goods rows. Code that holds this
        /// object as its base type reads the base list, not this one, and this list has no
        /// initializer, so it starts null.
        /// </summary>
        public new List<Shop.Dto.PointsMall.GetPointsMallGoodsResponseDto> Skus { get; set; }
    }

    public class GetShopPointsMallActivityPageRequestDto : PagedAndSortedResultRequestDto
    {
        public string Name { get; set; }
    }

    public class UpdateShopPointsMallActivityStatusRequestDto
    {
        public EnableStatus Status { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.Shop.Dto.PointsMall
{
    /// <summary>
    /// Extends the activity SKU with its own id, activity id and the SKU's code, spec, price and
    /// goods name, so a goods row carries its points terms and product details together.
    /// </summary>
    public class GetPointsMallGoodsResponseDto : Service.Dto.Admin.PointsMallActivitySkuDto
    {
        public Guid Id { get; set; }
        public Guid ActivityId { get; set; }
        public string SkuCode { get; set; }
        public string SkuSpecName { get; set; }
        public decimal SkuPrice { get; set; }
        public string SkuGoodsName { get; set; }
    }

    public class GetPointsMallGoodsPageResponseDto : GetPointsMallGoodsResponseDto { }
    public class GetPointsMallGoodsPageRequestDto : PagedAndSortedResultRequestDto { }

    public class GetPointsMallGoodsRequestDto
    {
        public Guid Id { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopSignIn
{
    public class ShopSignInRequestDto
    {
        public string SiteCode { get; set; }
    }

    public class SupplementSignInRequestDto : ShopSignInRequestDto
    {
        /// <summary>
        /// Date names the day to sign in for; the site code comes from the base request.
        /// </summary>
        public DateTime Date { get; set; }
    }

    public class GetMonthSignInResponseDto
    {
        public DateTime Date { get; set; }
        public int Day { get; set; }
        public int Points { get; set; }
        public bool IsSupplement { get; set; }
    }

    public class ShopSignInResponseDto : GetMonthSignInResponseDto { }
    public class SupplementSignInResponseDto : GetMonthSignInResponseDto { }

    public class GetSignInfoResponseDto
    {
        public int Streak { get; set; }
        public int Points { get; set; }
        public bool SignedToday { get; set; }
    }

    public class GetMonthSignInRequestDto
    {
        /// <summary>
        /// Year and Month are plain ints; this type does not check that Month lies between 1 and
        /// 12.
        /// </summary>
        public int Year { get; set; }
        public int Month { get; set; }
    }
}
