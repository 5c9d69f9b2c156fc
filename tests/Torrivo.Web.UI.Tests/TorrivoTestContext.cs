using Microsoft.Extensions.DependencyInjection;
using Bunit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Torrivo.DependencyInjection;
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
		var configuration = new ConfigurationBuilder()
			.AddInMemoryCollection(new Dictionary<string, string?> { ["TorrivoSpaOAuthSettings:Disabled"] = signInDisabled.ToString() })
			.AddInMemoryCollection(settings ?? new Dictionary<string, string?>())
			.Build();
		JSInterop.Mode = JSRuntimeMode.Loose;
		Services.AddSingleton<IConfiguration>(configuration);
		Services.AddSingleton<IHostEnvironment>(new HostEnvironment(Environments.Development));
		Services.AddServiceRegistries(new HostAssemblyRegistry(), configuration);
		Services.UseServiceProviderFactory(new InjectingServiceProviderFactory());
	}

	public async Task SetupAsync() => await SetupActionRunner.RunAsync(Services);
}
