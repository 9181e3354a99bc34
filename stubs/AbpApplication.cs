// Stand-in for Volo.Abp.Ddd.Application and Volo.Abp.Auditing (not served here): the DTO bases and the
// application-service base that the module's contracts and services use.
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Application.Dtos
{
    public class PagedResultRequestDto
    {
        [System.ComponentModel.DataAnnotations.Range(0, int.MaxValue)]
        public int SkipCount { get; set; }
        [System.ComponentModel.DataAnnotations.Range(1, 1000)]
        public int MaxResultCount { get; set; } = 10;
    }

    public class PagedAndSortedResultRequestDto : PagedResultRequestDto
    {
        public string Sorting { get; set; }
    }

    public class PagedResultDto<T>
    {
        public PagedResultDto() { }

        public PagedResultDto(long totalCount, IReadOnlyList<T> items)
        {
            TotalCount = totalCount;
            Items = items;
        }

        public long TotalCount { get; set; }
        public IReadOnlyList<T> Items { get; set; } = [];
    }
}

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService { }

    /// <summary>
    /// Empty here; ABP's ApplicationService offers members such as CurrentUser and ObjectMapper,
    /// which this stub does not have.
    /// </summary>
    public abstract class ApplicationService : IApplicationService, ITransientDependency { }
}

namespace Volo.Abp.Auditing
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
    public class DisableAuditingAttribute : Attribute { }
}
