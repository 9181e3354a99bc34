using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop;

public static class PageExtensions
{
    /// <summary>Counts the query, takes the requested page and maps it to <typeparamref name="TDto"/>.</summary>
    public static async Task<PagedResultDto<TDto>> ToPagedResultAsync<TEntity, TDto>(this IQueryable<TEntity> query, PagedResultRequestDto input)
    {
        var items = await query.PageBy(input.SkipCount, input.MaxResultCount).ToListAsync();
        return new PagedResultDto<TDto>(await query.CountAsync(), items.Adapt<List<TDto>>());
    }

    /// <summary>The requested page of rows already in memory.</summary>
    public static PagedResultDto<T> ToPagedResult<T>(this List<T> rows, PagedResultRequestDto input) =>
        new(rows.Count, rows.Skip(input.SkipCount).Take(input.MaxResultCount).ToList());
}
