/*
 * Flat address details for one external lookup hit. The Google provider's Get fills them and the
 * mapper copies them into an AddressModel.
 */
namespace Torrivo.Web.UI.Services.Addresses
{
    public class AddressLookupDetailModel
    {
        public string Identifier { get; set; }
        public string Address1 { get; set; }
        public string Suburb { get; set; }
        public string State { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
        public string FormattedAddress { get; set; }
    }
}
