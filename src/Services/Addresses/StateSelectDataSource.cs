/*
 * Lists the states of one country for selection, filtered by the current keywords, and returns the
 * whole list as one page.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Paging;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.UI.Services.DataSource;

namespace Torrivo.Web.UI.Services.Addresses
{
    public class StateSelectDataSource : PageableSelectDataSource<StateModel>
    {
        [Inject]
        public required ICountryAndStateService _countryAndStateService { private get; init; }

        private Guid? _countryId { get; set; }

        /// <summary>
        /// Only stores the id, and a null id is passed to the service as is; the list changes on
        /// the next load or Refresh.
        /// </summary>
        public void SetCountry(Guid? countryId)
        {
            _countryId = countryId;
        }

        protected override async Task<ListResultModel<StateModel>> GetNewPage(int rangeStart, int rangeEnd)
        {
            var list = await _countryAndStateService.States(_countryId, Filter?.Keywords);

            // A null service result becomes an empty page with zero counts, and the requested
            // range is ignored.
            return new ListResultModel<StateModel>
            {
                Items = list ?? [],
                PageInfo = new PageInfoModel
                {
                    RangeStart = 0,
                    RangeEnd = list?.Count ?? 0,
                    TotalItemCount = list?.Count ?? 0
                }
            };
        }
    }
}
