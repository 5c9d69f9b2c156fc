using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Monitoring.Branding;

namespace Torrivo.Web.UI.Host;

public class ServiceRegistry : IServiceRegistry
{
	public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
	{
		services.AddSingleton<ILogoProvider, LogoProvider>();
	}
}
