/*
 * Wires up the address feature. The selection services for address lookups and countries, the
 * state data source, the mapper and the country and state resolver are transient. The Places
 * interop service is scoped, and the Google provider serves as the address lookup provider.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Services.Crud;
using Torrivo.Web.UI.Services.Addresses.Google;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Torrivo.Web.UI.Services.Addresses
{
    public class ServiceRegistry : IServiceRegistry
    {
        public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
        {
            services.AddTransient<ISelectModelService<AddressLookupModel>, AddressLookupService>();
            services.AddTransient<ISelectModelService<CountryModel>, CountrySelectService>();
            // Both state registrations are transient, so each resolution creates a separate
            // StateSelectDataSource with its own country and items.
            services.AddTransient<PageableSelectDataSource<StateModel>, StateSelectDataSource>();
            // StateSelect injects the subclass itself.
            services.AddTransient<StateSelectDataSource>();

            services.AddTransient<AddressLookupMapper>();
            services.AddTransient<CountryAndStateProvider>();
            // Scoped, so one instance and its loaded module are shared by every consumer within a
            // scope.
            services.AddScoped<GooglePlacesService>();

            // Provider - default to google
            services.AddTransient<IAddressLookupDataProvider, GoogleAddressLookupDataProvider>();
        }
    }
}
