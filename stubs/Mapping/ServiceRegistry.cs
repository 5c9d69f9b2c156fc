// Stand-in for the registry of the maker's Torrivo.Mapping assembly: registers its mapper.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.DependencyInjection;

namespace Torrivo.Mapping;

public class ServiceRegistry : IServiceRegistry
{
	public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
	{
		services.AddSingleton<TorrivoMapper>();
	}
}
