/*
 * Builds the WebAssembly host: it registers an environment, the library's and this host's
 * services, the injecting container and the root component, then runs setup actions.
 */
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Hosting;
using Torrivo.DependencyInjection;
using Torrivo.Web.UI;
using Torrivo.Web.UI.Host;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.Services.AddSingleton<IHostEnvironment>(new HostEnvironment(builder.HostEnvironment.Environment));
builder.Services.AddServiceRegistries(new HostAssemblyRegistry(), builder.Configuration);
builder.ConfigureContainer(new InjectingServiceProviderFactory());
builder.RootComponents.Add<TorrivoApp>("#app");

var host = builder.Build();
// Awaited before RunAsync, so the setup actions finish before the app starts.
await SetupActionRunner.RunAsync(host.Services);
await host.RunAsync();
