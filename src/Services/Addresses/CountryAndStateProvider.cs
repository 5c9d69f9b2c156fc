/*
 * Resolves a single country or state by name, taking the first item the country and state service
 * returns for that name, or null when there is none.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Services;

namespace Torrivo.Web.UI.Services.Addresses
{
    public class CountryAndStateProvider
    {
        [Inject]
        public required ICountryAndStateService _countryAndStateService { private get; init; }

        public async Task<CountryModel?> GetCountry(string name)
        {
            return (await _countryAndStateService.Countries(name)).FirstOrDefault();
        }

        public async Task<StateModel?> GetState(Guid countryId, string name)
        {
            // A null States result is tolerated and yields null.
            return (await _countryAndStateService.States(countryId, name))?.FirstOrDefault();
        }
    }
}
