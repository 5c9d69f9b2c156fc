/*
 * Registers the host's services: a singleton logo provider and widget config, plus in-memory
 * entity services for Widget and Supplier, each given its own configuration section.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.DependencyInjection;
using Torrivo.Server;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.UI.Host.Widgets;
using Torrivo.Web.Shared.Monitoring.Branding;

namespace Torrivo.Web.UI.Host;

public class ServiceRegistry : IServiceRegistry
{
	public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
	{
		services.AddSingleton<ILogoProvider, LogoProvider>();
		services.AddSingleton<WidgetConfig>();
		// Widget fills every model type argument except the filter, since one class serves as its
		// record and all its models.
		services.AddInMemoryEntity<Widget, Widget, KeywordsFilterModel, Widget, Widget, Widget, Widget>(configuration.GetSection("StandInServer:Widgets"));
		services.AddInMemoryEntity<Supplier, Supplier, KeywordsFilterModel, Supplier, Supplier, Supplier, Supplier>(configuration.GetSection("StandInServer:Suppliers"));
	}
}
