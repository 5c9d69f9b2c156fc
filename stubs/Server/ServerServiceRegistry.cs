// Stand-in for the product's API server: registers its in-memory services over the data in the
// "StandInServer" configuration section, and the HTTP clients (the API one answered in memory).
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.DependencyInjection;
using Torrivo.Networking.HttpClients;
using Torrivo.Web.Shared.Models.Mailer;
using Torrivo.Web.Shared.Models.Seeding;
using Torrivo.Web.Shared.Models.Users;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.Shared.Services.Crud;

namespace Torrivo.Server;

public class ServerServiceRegistry : IServiceRegistry
{
	public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
	{
		// Singletons: the server's data lives as long as the app.
		var data = ServerData.Load(configuration);
		var seeds = new SeedService(data);
		var emails = new LoggedEmailService(data);
		services.AddSingleton(data);
		services.AddSingleton<ISeedService>(seeds);
		services.AddSingleton<IListModelService<AvailableSeedModel, AvailableSeedFilterModel>>(seeds);
		services.AddSingleton<ILoggedEmailWebService>(emails);
		services.AddSingleton<IListModelService<LoggedEmailSummaryModel, LoggedEmailFilterModel>>(emails);
		services.AddSingleton<ICountryAndStateService>(new CountryAndStateService(data));
		services.AddSingleton<ISelectModelService<ApplicationRoleSummaryModel>>(new RoleSelectService(data));
		services.AddSingleton<IUserAvatarProvider>(new UserAvatarProvider(data));

		// Both clients sit at the app's base address, known once the NavigationManager is.
		var documents = new DocumentApiHandler();
		services.AddSingleton(sp => new UIHostHttpClient(new HttpClient { BaseAddress = BaseAddress(sp) }));
		services.AddSingleton(sp => new ApiHttpClient(new HttpClient(documents) { BaseAddress = BaseAddress(sp) }));
	}

	private static Uri BaseAddress(IServiceProvider services) => new(services.GetRequiredService<NavigationManager>().BaseUri);
}
