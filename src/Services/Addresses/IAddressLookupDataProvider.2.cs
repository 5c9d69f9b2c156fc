namespace Torrivo.Web.UI.Services.Addresses;

public interface IAddressLookupDataProvider
{
    /// <summary>
    /// Finds candidate addresses for search text; each carries an identifier used with Get for full
    /// details.
    /// </summary>
    Task<List<AddressLookupSelectInfo>> Find(string address);
    Task<AddressLookupDetailModel> Get(string identifier);
}
