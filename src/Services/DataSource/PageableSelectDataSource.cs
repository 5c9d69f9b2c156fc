/*
 * Pageable data source for selection lists that forwards each page request, with the current
 * keyword filter and order, to the injected select service.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Paging;
using Torrivo.Web.Shared.Services.Crud;

namespace Torrivo.Web.UI.Services.DataSource
{
    public class PageableSelectDataSource<TSelectModel> : PageableDataSource<TSelectModel, KeywordsFilterModel>
        where TSelectModel : IEntitySummaryModel
    {
        [Inject]
        public required ISelectModelService<TSelectModel>? _selectService { protected get; init; }

        protected override Task<ListResultModel<TSelectModel>> GetNewPage(int rangeStart, int rangeEnd)
        {
            // A null service, or a null task from it, throws an exception naming the model type.
            return _selectService?.GetSelections(Filter, Order, rangeStart, rangeEnd)
                ?? throw new Exception($"'${nameof(ISelectModelService<TSelectModel>)}' has not been implemented for '{typeof(TSelectModel)}'");
        }
    }
}
