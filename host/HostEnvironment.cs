using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;

namespace Torrivo.Web.UI.Host;

/// <summary>
/// The library reads IHostEnvironment, which WebAssembly does not register: this one carries the
/// WebAssembly host's environment name.
/// </summary>
public class HostEnvironment(string environmentName) : IHostEnvironment
{
	public string EnvironmentName { get; set; } = environmentName;
	public string ApplicationName { get; set; } = typeof(HostEnvironment).Assembly.GetName().Name!;
	public string ContentRootPath { get; set; } = "/";
	public IFileProvider ContentRootFileProvider { get; set; } = new NullFileProvider();
}
