// Stand-in for Volo.Abp.Localization and AbpUiResource (not served here): the resource registry that the
// modules add to and look up, holding each resource's base types.
namespace Volo.Abp.Localization
{
    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = new();
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        public LocalizationResource Add<TResource>() => this[typeof(TResource)] = new LocalizationResource(typeof(TResource));

        public LocalizationResource Get<TResource>() => this[typeof(TResource)];
    }

    public class LocalizationResource(Type resourceType)
    {
        public Type ResourceType { get; } = resourceType;
        public List<Type> BaseResourceTypes { get; } = new();

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }
    }
}

namespace Localization.Resources.AbpUi
{
    public class AbpUiResource { }
}
