/*
 * One search hit; its Identifier is later passed to the provider's Get.
 */
namespace Torrivo.Web.UI.Services.Addresses
{
    public class AddressLookupSelectInfo
    {
        public string Identifier { get; set; }
        public string DisplayName { get; set; }
    }
}
