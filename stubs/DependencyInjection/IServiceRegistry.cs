// Stand-in for the maker's Torrivo.DependencyInjection assembly: a module's registrations, found
// in the root assembly registry and run by AddServiceRegistries.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Torrivo.DependencyInjection;

public interface IServiceRegistry
{
	void ConfigureContainer(IServiceCollection services, IConfiguration configuration);
}
