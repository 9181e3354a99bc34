/*
 * Declares the customer goods contracts: a detail read and an introduction read by goods id, and
 * collected SKUs that can be added, paged, deleted by record id and checked. The customer goods
 * detail DTO reuses the admin detail type unchanged under its own namespace.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using QuaviNia.XTime.Shop.Shop.Dto;
using QuaviNia.XTime.Shop.Shop.Dto.ShopGoodsCollect;

namespace QuaviNia.XTime.Shop.Shop
{
    public interface IShopGoodsAppService : IApplicationService
    {
        /// <summary>
        /// The introduction comes back as a bare string, separate from the detail DTO.
        /// </summary>
        Task<GoodsDetailDto> GetAppGoodsFunctionAsync(Guid goodsId);
        Task<string> GetAppGoodsIntroduceFunctionAsync(Guid goodsId);
    }

    public interface IShopGoodsCollectAppService : IApplicationService
    {
        Task<ShopGoodsCollectResponseDto> ShopGoodsCollectAsync(Guid skuId);
        Task<PagedResultDto<ShopGoodsCollectPageResponseDto>> ShopGoodsCollectPageAsync(ShopGoodsCollectPageRequestDto input);
        /// <summary>
        /// Deleting takes the collect record's id, while adding and checking take a SKU id.
        /// </summary>
        Task<DeleteShopGoodsCollectResponseDto> DeleteShopGoodsCollectAsync(Guid id);
        Task<CheckShopGoodsCollectResponseDto> CheckShopGoodsCollectAsync(Guid skuId);
    }
}

namespace QuaviNia.XTime.Shop.Shop.Dto
{
    public class GoodsDetailDto : Goods.Admin.Dto.GoodsDetailDto { }
}

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopGoodsCollect
{
    public class ShopGoodsCollectResponseDto
    {
        public Guid Id { get; set; }
        public Guid SkuId { get; set; }
        public DateTime CreationTime { get; set; }
    }

    public class DeleteShopGoodsCollectResponseDto : ShopGoodsCollectResponseDto { }
    public class ShopGoodsCollectPageRequestDto : PagedAndSortedResultRequestDto { }

    public class ShopGoodsCollectPageResponseDto : ShopGoodsCollectResponseDto
    {
        public Guid SkuGoodsId { get; set; }
        public string SkuGoodsName { get; set; }
        public string SkuSpecName { get; set; }
        public decimal SkuPrice { get; set; }
    }

    public class CheckShopGoodsCollectResponseDto
    {
        public bool IsCollect { get; set; }
        /// <summary>
        /// Id is nullable beside IsCollect, leaving room for a check result that has no record id.
        /// </summary>
        public Guid? Id { get; set; }
    }
}
