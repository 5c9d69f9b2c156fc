/*
 * Registers the authentication principal provider as a single singleton and exposes that same
 * instance as both setup action and principal provider. As a result, the principal captured during
 * setup is the one consumers read. The sign-out manager is registered as scoped.
 */
using Torrivo.Common.Security;
using Torrivo.Config;
using Torrivo.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Torrivo.Web.UI.Security
{
    public class ServiceRegistry : IServiceRegistry
    {
        public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
        {
            services.AddSingleton<AuthenticationStatePrincipalProvider>();
#pragma warning disable CS8603 // Possible null reference return.
            // The factories resolve the concrete singleton instead of registering the type again,
            // which would create separate instances holding separate principals.
            services.AddSingleton<ISetupAction>(s => s.GetRequiredService<AuthenticationStatePrincipalProvider>());
            services.AddSingleton<IPrincipalProvider>(s => s.GetRequiredService<AuthenticationStatePrincipalProvider>());
#pragma warning restore CS8603 // Possible null reference return.
            services.AddScoped<ITorrivoSignoutManager, TorrivoSignoutManager>();
        }
    }
}
