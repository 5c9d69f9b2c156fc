/*
 * Calls Places functions exported by a JavaScript module through JS interop and deserialises the
 * results into the small DTOs declared alongside. Each public method first awaits LoadModule, so
 * the module is available before the named export is invoked on it.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.UI.Interop.Services;
using Microsoft.JSInterop;

namespace Torrivo.Web.UI.Services.Addresses.Google
{
    /// <summary>
    /// The property names mirror the keys of the objects the script returns, so renaming them would
    /// stop those values from binding.
    /// </summary>
    public class Prediction
    {
        public string description { get; set; }
        public string place_id { get; set; } // the real detail id
    }

    public class PlaceInfo
    {
        public AddressComponent[] address_components { get; set; }
        public string formatted_address { get; set; }
    }

    /// <summary>
    /// Member names are lower-cased by the Google lookup provider and must then equal Google's
    /// component type strings.
    /// </summary>
    public enum AddressComponentType
    {
        Street_Number,
        Route,
        Locality,
        Administrative_Area_Level_1,
        Postal_Code,
        Country
    }

    public class AddressComponent
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
        public string[] types { get; set; }
    }

    /// <summary>
    /// NOTE - must include 'Places' in google api key scope required
    /// </summary>
    public class GooglePlacesService : BaseJsInteropService
    {
        protected override string JsFilename => "./Torrivo/lib/Google/google-places.js";

        public async Task<Prediction[]> GetMatchingAddresses(string partialAddress)
        {
            await LoadModule();
            return await module.InvokeAsync<Prediction[]>("GetMatchingAddresses", partialAddress);
        }

        public async Task<PlaceInfo> GetAddressDetails(string addressId)
        {
            await LoadModule();
            return await module.InvokeAsync<PlaceInfo>("GetAddressDetails", addressId);
        }
    }
}
