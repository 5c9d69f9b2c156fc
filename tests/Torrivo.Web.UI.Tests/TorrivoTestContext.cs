using Microsoft.Extensions.DependencyInjection;
using Bunit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Monitoring.Branding;
using Torrivo.Web.UI;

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
		Services.AddSingleton<ILogoProvider, BlankLogoProvider>();
		Services.AddSingleton<IHostEnvironment>(new TestHostEnvironment());
		Services.AddServiceRegistries(new Torrivo.Web.UI.Host.HostAssemblyRegistry(), configuration);
		Services.UseServiceProviderFactory(new InjectingServiceProviderFactory());
	}

	public async Task SetupAsync() => await SetupActionRunner.RunAsync(Services);
}

/// <summary>
/// The host's part: a logo for the layout.
/// </summary>
public class BlankLogoProvider : ILogoProvider
{
	public Task<string?> GetLogoSrc() => Task.FromResult<string?>("logo.png");
}

public class TestHostEnvironment : IHostEnvironment
{
	public string EnvironmentName { get; set; } = Environments.Development;
	public string ApplicationName { get; set; } = "Torrivo.Web.UI.Tests";
	public string ContentRootPath { get; set; } = AppContext.BaseDirectory;
	public IFileProvider ContentRootFileProvider { get; set; } = new NullFileProvider();
}
