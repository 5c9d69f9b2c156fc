/*
 * Converts between the pseudo lookup entity used by address selection and the application's
 * AddressModel. Going to AddressModel, it fetches full details from the address provider using the
 * lookup's external identifier. It then resolves the country and state names to stored records
 * through CountryAndStateProvider. Going back, it only builds a display name.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Addresses;

namespace Torrivo.Web.UI.Services.Addresses
{
    public class AddressLookupMapper
    {
        [Inject]
        public required CountryAndStateProvider _countryAndStateProvider { private get; init; }

        [Inject]
        public required IAddressLookupDataProvider _addressDataProvider { private get; init; }

        public async Task<AddressModel> AddressLookupToAddressModel(AddressLookupModel lookup)
        {
            // A null external identifier is sent as an empty string; if the provider returns null,
            // the result is an empty AddressModel.
            var externalDetails = await _addressDataProvider.Get(lookup.ExternalIdentifier ?? "");

            var result = new AddressModel();
            if (externalDetails != null)
            {
                result.Address1 = externalDetails.Address1;
                result.Address2 = "";
                result.Suburb = externalDetails.Suburb;
                result.StateName = externalDetails.State;
                result.PostCode = externalDetails.PostCode;
                // Country and State take the first match by name, and State is resolved only when
                // a country was found; StateName keeps the provider's raw text regardless.
                result.Country = await _countryAndStateProvider.GetCountry(externalDetails.Country);

                if (result.Country != null)
                {
                    result.State = await _countryAndStateProvider.GetState(result.Country.Id, externalDetails.State);
                }
            }

            return result;
        }

        public Task<AddressLookupModel> AddressModelToAddressLookup(AddressModel? model)
        {
            // Non-empty parts are joined with single spaces, so "1 Main St", null, "Town", "1234"
            // gives "1 Main St Town 1234". A null model gives an empty Name, and Id and
            // ExternalIdentifier are left unset.
            var lookup = new AddressLookupModel
            {
                Name = string.Join(" ", new string?[] { model?.Address1, model?.Address2, model?.Suburb, model?.StateName, model?.PostCode, model?.Country?.Name }.Where(n => !string.IsNullOrEmpty(n)))
            };
            return Task.FromResult(lookup);
        }
    }
}
