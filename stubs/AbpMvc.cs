// Stand-in for Volo.Abp.AspNetCore.Mvc (not served here): the controller base, the MVC module and the
// application-part helper, doing what ABP's MVC layer does for this module's controllers.
using System.ComponentModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Mvc;

public abstract class AbpControllerBase : Controller
{
    public Type LocalizationResource { get; set; }
}

public class AbpAspNetCoreMvcModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var mvcBuilder = context.Services.AddControllers(options =>
        {
            options.Conventions.Add(new AbpBodyBindingConvention());
            options.Filters.Add<AbpValidationAndExceptionFilter>();
        });
        context.Services.ExecutePreConfiguredActions(mvcBuilder);
    }
}

public static class AbpMvcBuilderExtensions
{
    public static void AddApplicationPartIfNotExists(this IMvcBuilder mvcBuilder, System.Reflection.Assembly assembly)
    {
        if (mvcBuilder.PartManager.ApplicationParts.OfType<AssemblyPart>().All(p => p.Assembly != assembly))
        {
            mvcBuilder.AddApplicationPart(assembly);
        }
    }
}

/// <summary>A complex parameter binds from the JSON body on POST, PUT and DELETE, from the query on GET.</summary>
public class AbpBodyBindingConvention : IActionModelConvention
{
    public void Apply(ActionModel action)
    {
        var methods = action.Selectors.SelectMany(s => s.EndpointMetadata.OfType<Microsoft.AspNetCore.Routing.HttpMethodMetadata>())
            .SelectMany(m => m.HttpMethods).Concat(action.Attributes.OfType<Microsoft.AspNetCore.Mvc.Routing.HttpMethodAttribute>().SelectMany(a => a.HttpMethods));
        var fromBody = methods.Any(m => m is "POST" or "PUT" or "DELETE");
        foreach (var parameter in action.Parameters.Where(p => p.BindingInfo?.BindingSource == null))
        {
            if (TypeDescriptor.GetConverter(parameter.ParameterType).CanConvertFrom(typeof(string))) continue;
            parameter.BindingInfo ??= new BindingInfo();
            parameter.BindingInfo.BindingSource = fromBody ? BindingSource.Body : BindingSource.Query;
            parameter.BindingInfo.EmptyBodyBehavior = Microsoft.AspNetCore.Mvc.ModelBinding.EmptyBodyBehavior.Allow;
        }
    }
}

/// <summary>An invalid model answers 400; an IBusinessException answers 403 with its message as JSON.</summary>
public class AbpValidationAndExceptionFilter : IActionFilter, IExceptionFilter
{
    public void OnActionExecuting(ActionExecutingContext context)
    {
        // The body here is the raw ModelState, whereas ABP answers 400 with its own error object
        // that lists the validation errors.
        if (!context.ModelState.IsValid) context.Result = new BadRequestObjectResult(context.ModelState);
    }

    public void OnActionExecuted(ActionExecutedContext context) { }

    public void OnException(ExceptionContext context)
    {
        // Other exceptions pass through unhandled here, whereas ABP's exception filter turns them
        // into a JSON error answer too, mostly with status 500.
        if (context.Exception is not IBusinessException) return;
        // ABP's error object also carries fields such as code and details; only message is given
        // here.
        context.Result = new ObjectResult(new { error = new { message = context.Exception.Message } }) { StatusCode = StatusCodes.Status403Forbidden };
        context.ExceptionHandled = true;
    }
}
