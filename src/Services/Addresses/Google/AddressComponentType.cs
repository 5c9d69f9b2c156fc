namespace Torrivo.Web.UI.Services.Addresses.Google;

/// <summary>
/// Address component kinds used when reading address lookup results.
/// </summary>
public enum AddressComponentType
{
    Street_Number,
    Route,
    Country,
    Locality,
    Postal_Code,
    Administrative_Area_Level_1
}
