// Stand-in for the registry of the maker's Torrivo.Web.Shared assembly: registers its query-string
// serializer and its document download mapper.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Mapping;
using Torrivo.Web.Shared.Services.QueryString;

namespace Torrivo.Web.Shared;

public class ServiceRegistry : IServiceRegistry
{
	public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
	{
		services.AddScoped<QueryStringSerializer>();
		services.AddTransient<HttpResponseMessageToDocumentDataMapper>();
	}
}
