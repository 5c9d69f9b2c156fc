/*
 * Feeds country selection lists by passing the filter's keywords, possibly null, to the country
 * service and returning every match as one page.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Paging;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.Shared.Services.Crud;

namespace Torrivo.Web.UI.Services.Addresses
{
    public class CountrySelectService : ISelectModelService<CountryModel>
    {
        [Inject]
        public required ICountryAndStateService _countryAndStateService { private get; init; }

        public async Task<ListResultModel<CountryModel>> GetSelections(KeywordsFilterModel? filter = null, OrderInfoModel? orderBy = null, int? rangeStart = null, int? rangeEnd = null)
        {
            var countries = await _countryAndStateService.Countries(filter?.Keywords);

            // Order and range are ignored, so 3 countries give RangeStart 0, RangeEnd 3 and
            // TotalItemCount 3. The pageable data source reports that as page 1 of 1 for any page
            // size of 3 or more.
            return new ListResultModel<CountryModel>
            {
                Items = countries,
                PageInfo = new PageInfoModel
                {
                    RangeStart = 0,
                    RangeEnd = countries.Count,
                    TotalItemCount = countries.Count
                }
            };
        }
    }
}
