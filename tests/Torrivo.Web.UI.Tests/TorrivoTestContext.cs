using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Bunit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using System.Net;
using Torrivo.DependencyInjection;
using Torrivo.Networking.HttpClients;
using Torrivo.Web.UI.Host;

namespace Torrivo.Web.UI.Tests;

/// <summary>
/// A bunit context wired the way the host wires the app: the root assembly registry, every
/// IServiceRegistry through the DI stand-in, then the setup actions.
/// </summary>
public class TorrivoTestContext : BunitContext
{
	public TorrivoTestContext(bool signInDisabled = true, IDictionary<string, string?>? settings = null)
	{
		// The host's own settings (with the stand-in server's data), then the test's overrides.
		var configuration = new ConfigurationBuilder()
			.AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
			.AddInMemoryCollection(new Dictionary<string, string?> { ["TorrivoSpaOAuthSettings:Disabled"] = signInDisabled.ToString() })
			.AddInMemoryCollection(settings ?? new Dictionary<string, string?>())
			.Build();
		JSInterop.Mode = JSRuntimeMode.Loose;
		Services.AddSingleton<IConfiguration>(configuration);
		Services.AddSingleton<IHostEnvironment>(new HostEnvironment(Environments.Development));
		// bunit's sign-in placeholders would shadow the registries' own (AddAuthorizationCore only
		// adds what is missing), so they go, as the host has none.
		Services.RemoveAll<IAuthorizationService>();
		Services.RemoveAll<AuthenticationStateProvider>();
		Services.AddServiceRegistries(new HostAssemblyRegistry(), configuration);
		// The host serves the library's static files at its base address; here they come from
		// their copy in the output folder.
		Services.AddSingleton(new UIHostHttpClient(new HttpClient(new StaticFiles()) { BaseAddress = new Uri("http://localhost/") }));
		Services.UseServiceProviderFactory(new InjectingServiceProviderFactory());
		// The WebAssembly host registers the component state the list and display states persist to.
		AddBunitPersistentComponentState();
	}

	private sealed class StaticFiles : HttpMessageHandler
	{
		protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "wwwroot", request.RequestUri!.AbsolutePath.TrimStart('/'));
			return Task.FromResult(File.Exists(file)
				? new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(File.ReadAllBytes(file)) }
				: new HttpResponseMessage(HttpStatusCode.NotFound));
		}
	}

	public async Task SetupAsync() => await SetupActionRunner.RunAsync(Services);

	/// <summary>
	/// Runs the setup actions, then renders the app at the given address.
	/// </summary>
	public async Task<IRenderedComponent<TorrivoApp>> RenderAppAt(string uri)
	{
		await SetupAsync();
		Services.GetRequiredService<NavigationManager>().NavigateTo(uri);
		return Render<TorrivoApp>();
	}
}
