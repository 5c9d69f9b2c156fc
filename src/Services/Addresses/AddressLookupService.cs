/*
 * Supplies address search results to selection components. It forwards the keywords to the address
 * lookup provider and wraps each hit in an AddressLookupModel pseudo entity. The whole result
 * comes back as one page. Each hit gets a newly generated Id, which is also recorded with its
 * external identifier in an instance dictionary.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Paging;
using Torrivo.Web.Shared.Services.Crud;

namespace Torrivo.Web.UI.Services.Addresses
{
    public class AddressLookupService : ISelectModelService<AddressLookupModel>
    {
        [Inject]
        public required IAddressLookupDataProvider _dataProvider { private get; init; }

        public async Task<ListResultModel<AddressLookupModel>> GetSelections(KeywordsFilterModel? filter = null, OrderInfoModel? orderBy = null, int? rangeStart = null, int? rangeEnd = null)
        {
            // A null filter or empty keywords return an empty page without calling the provider;
            // past this check, filter is non-null.
            if (string.IsNullOrEmpty(filter?.Keywords))
            {
                return new ListResultModel<AddressLookupModel>
                {
                    PageInfo = new PageInfoModel
                    {
                        RangeStart = 0,
                        RangeEnd = 0,
                        TotalItemCount = 0
                    },
                    Items = new List<AddressLookupModel>()
                };
            }

            var results = await _dataProvider.Find(filter.Keywords);

            // Order and range arguments are ignored, so 5 hits give RangeStart 0, RangeEnd 5 and
            // TotalItemCount 5.
            return new ListResultModel<AddressLookupModel>
            {
                PageInfo = new PageInfoModel
                {
                    RangeStart = 0,
                    RangeEnd = results.Count,
                    TotalItemCount = results.Count
                },
                Items = results.Select(n => MapToLookup(n)).ToList()
            };
        }

        /// <summary>
        /// Gains one entry per hit for the life of this instance. Ids are fresh on every search, so
        /// repeating a search for the same address adds new entries.
        /// </summary>
        private Dictionary<Guid, string> _pseudoEntityIdMapping = new Dictionary<Guid, string>();

        private AddressLookupModel MapToLookup(AddressLookupSelectInfo selectInfo)
        {
            var id = Guid.NewGuid();
            _pseudoEntityIdMapping.Add(id, selectInfo.Identifier);

            return new AddressLookupModel
            {
                Id = id,
                Name = selectInfo.DisplayName,
                ExternalIdentifier = selectInfo.Identifier
            };
        }
    }
}
