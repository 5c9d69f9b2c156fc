using Torrivo.Web.Shared.Models;

namespace Torrivo.Web.UI.Services.Addresses
{
    /// <summary>
    /// A pseudo entity for tracking an address mapped to an external service, as one or more partially populated models cannot be deserialised separately.
    /// </summary>
    public class AddressLookupModel : IEntitySummaryModel
    {
        /// <summary>
        /// Generated per lookup, not a stored entity id.
        /// </summary>
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string? ExternalIdentifier { get; set; }
    }
}
