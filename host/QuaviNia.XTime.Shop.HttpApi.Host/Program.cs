/*
 * Builds the host from the ShopHttpApiHostModule tree, adds authentication before authorization
 * and controllers, then initializes ABP modules on the built provider before serving.
 */
using QuaviNia.XTime.Shop;
using Volo.Abp;

var builder = WebApplication.CreateBuilder(args);
await builder.Services.AddApplicationAsync<ShopHttpApiHostModule>();
var app = builder.Build();
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
await app.Services.GetRequiredService<IAbpApplicationWithExternalServiceProvider>().InitializeAsync(app.Services);
await app.RunAsync();

public partial class Program { }
