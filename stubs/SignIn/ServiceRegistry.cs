// Stand-in for the sign-in service's client registrations: Blazor's authorization services, the
// stand-in authentication state (one instance, also as AuthenticationStateProvider), the user
// context it gives, and the URL helper the account widget links with.
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.DependencyInjection;
using Torrivo.Networking;
using Torrivo.Web.Shared.Services;

namespace Torrivo.SignIn;

public class ServiceRegistry : IServiceRegistry
{
	public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
	{
		services.AddAuthorizationCore();
		services.AddSingleton<StandInAuthenticationStateProvider>();
		services.AddSingleton<AuthenticationStateProvider>(s => s.GetRequiredService<StandInAuthenticationStateProvider>());
		services.AddSingleton<IUserContextModelProvider, StandInUserContextModelProvider>();
		services.AddSingleton<WebUrlHelper>();
	}
}
