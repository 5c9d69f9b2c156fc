/*
 * Settings holder for a Google API key, which may be null.
 */
namespace Torrivo.Web.UI.Services.Addresses.Google
{
    public class GoogleApiSettings
    {
        public string? Key { get; set; }
    }
}
