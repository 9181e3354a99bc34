// Stand-in for the sign-in service (not rebuilt): a bearer token is looked up among the users in the host's
// appsettings.json ("Users": Token, Id, UserName, Grants). Every [Authorize("…")] policy name is a permission,
// granted by a grant equal to it or to one of its dot-separated prefixes.
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;

namespace Volo.Abp.Users
{
    /// <summary>
    /// ABP's ICurrentUser also carries tenant, e-mail, phone, roles and claim lookups; this stub
    /// has only IsAuthenticated, Id and UserName.
    /// </summary>
    public interface ICurrentUser
    {
        bool IsAuthenticated { get; }
        Guid? Id { get; }
        string UserName { get; }
    }

    /// <summary>
    /// Reads the principal straight from the current HttpContext, so outside a request it yields
    /// null and counts as unauthenticated; ABP's CurrentUser reads it through
    /// ICurrentPrincipalAccessor instead.
    /// </summary>
    public class CurrentUser(IHttpContextAccessor httpContextAccessor) : ICurrentUser
    {
        private ClaimsPrincipal Principal => httpContextAccessor.HttpContext?.User;
        public bool IsAuthenticated => Id.HasValue;
        public Guid? Id => Guid.TryParse(Principal?.FindFirst(ClaimTypes.NameIdentifier)?.Value, out var id) ? id : null;
        public string UserName => Principal?.Identity?.Name;
    }
}

namespace QuaviNia.XTime.Shop.Stubs
{
    public class SignInStandInModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddHttpContextAccessor();
            context.Services.AddTransient<Volo.Abp.Users.ICurrentUser, Volo.Abp.Users.CurrentUser>();
            context.Services.AddAuthentication("Bearer").AddScheme<AuthenticationSchemeOptions, TokenAuthenticationHandler>("Bearer", null);
            context.Services.AddAuthorization();
            context.Services.AddSingleton<IAuthorizationPolicyProvider, PermissionPolicyProvider>();
            context.Services.AddSingleton<IAuthorizationHandler, PermissionHandler>();
        }
    }

    public class TokenAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, IConfiguration configuration)
        : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
    {
        protected override Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            var header = Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ")) return Task.FromResult(AuthenticateResult.NoResult());
            var user = configuration.GetSection("Users").GetChildren().FirstOrDefault(u => u["Token"] == header[7..].Trim());
            if (user == null) return Task.FromResult(AuthenticateResult.Fail("Unknown token"));
            var claims = new List<Claim> { new(ClaimTypes.NameIdentifier, user["Id"]), new(ClaimTypes.Name, user["UserName"]) };
            claims.AddRange(user.GetSection("Grants").GetChildren().Select(g => new Claim("grant", g.Value)));
            var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, Scheme.Name, ClaimTypes.Name, ClaimTypes.Role));
            return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(principal, Scheme.Name)));
        }
    }

    public class PermissionRequirement(string name) : IAuthorizationRequirement
    {
        public string Name { get; } = name;
    }

    public class PermissionPolicyProvider(IOptions<AuthorizationOptions> options) : DefaultAuthorizationPolicyProvider(options)
    {
        public override async Task<AuthorizationPolicy> GetPolicyAsync(string policyName) =>
            await base.GetPolicyAsync(policyName) ?? new AuthorizationPolicyBuilder().RequireAuthenticatedUser().AddRequirements(new PermissionRequirement(policyName)).Build();
    }

    public class PermissionHandler : AuthorizationHandler<PermissionRequirement>
    {
        protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, PermissionRequirement requirement)
        {
            if (context.User.FindAll("grant").Any(g => requirement.Name == g.Value || requirement.Name.StartsWith(g.Value + ".")))
            {
                context.Succeed(requirement);
            }
            return Task.CompletedTask;
        }
    }
}
