/*
 * Search-then-detail contract: identifiers returned by Find are passed to Get, which may return
 * null.
 */
using System.Collections.Generic;

namespace Torrivo.Web.UI.Services.Addresses
{
    public interface IAddressLookupDataProvider
    {
        public Task<List<AddressLookupSelectInfo>> Find(string address);

        public Task<AddressLookupDetailModel?> Get(string identifier);
    }
}
