/*
 * Adapts the Google Places interop service to the address lookup contract. Find turns autocomplete
 * predictions into select info entries, keeping their returned order. Get fetches one place's
 * details and flattens its typed address components into an AddressLookupDetailModel.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Services.Crud;

namespace Torrivo.Web.UI.Services.Addresses.Google
{
    /// <summary>
    /// A lookup of addresses from a Google service
    /// </summary>
    public class GoogleAddressLookupDataProvider : IAddressLookupDataProvider
    {
        [Inject]
        public required GooglePlacesService _mapsService { private get; init; }

        public async Task<List<AddressLookupSelectInfo>> Find(string address)
        {
            var predictions = await _mapsService.GetMatchingAddresses(address);

            var selectInfo = new List<AddressLookupSelectInfo>();
            foreach (var p in predictions)
            {
                selectInfo.Add(new AddressLookupSelectInfo
                {
                    Identifier = p.place_id,
                    DisplayName = p.description
                });
            }
            return selectInfo;
        }

        public async Task<AddressLookupDetailModel?> Get(string identifier)
        {
            var place = await _mapsService.GetAddressDetails(identifier);

            // The street is the number and route short names joined by a space, with empties
            // dropped. "12" and "Main St" give "12 Main St", and a missing number gives "Main St".
            var streetParts = new string[]
            {
                GetComponent(AddressComponentType.Street_Number)?.short_name ?? "",
                GetComponent(AddressComponentType.Route)?.short_name ?? ""
            };
            var street = string.Join(" ", streetParts.Where(n => !string.IsNullOrEmpty(n)));

            var country = GetComponent(AddressComponentType.Country)?.long_name;

            // A null place still yields a model, with Address1 empty and the other fields null.
            // State uses the short name, while suburb, postcode and country use long names.
            return new AddressLookupDetailModel
            {
                Identifier = identifier,
                Address1 = street,
                Suburb = GetComponent(AddressComponentType.Locality)?.long_name,
                PostCode = GetComponent(AddressComponentType.Postal_Code)?.long_name,
                State = GetComponent(AddressComponentType.Administrative_Area_Level_1)?.short_name,
                Country = country,
                FormattedAddress = place?.formatted_address
            };

            // Matches the first component whose types include the enum member name in lower case,
            // so Administrative_Area_Level_1 matches "administrative_area_level_1". A null place
            // or component array gives null.
            AddressComponent? GetComponent(AddressComponentType type)
            {
                return place?.address_components?
                    .FirstOrDefault(n => n.types?.Any(b => b == type.ToString().ToLower()) ?? false);
            }
        }
    }
}
