/*
 * Pageable data source backed by a list model service. Pages come from the service's List call
 * with the stored filter and order. NotifyUpdate re-fetches a single item so the loaded list can
 * be patched in place without a reload.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Paging;
using Torrivo.Web.Shared.Services.Crud;

namespace Torrivo.Web.UI.Services.DataSource
{
    public class PageableListDataSource<TListModel, TFilterModel> : PageableDataSource<TListModel, TFilterModel>, IUpdateableDataSource
        where TFilterModel : new()
        where TListModel : IEntityModel
    {
        [Inject]
        public IListModelService<TListModel, TFilterModel> _pagedListService { protected get; init; } = null!;

        /// <summary>
        /// A null task from the service is turned into an exception naming the model and filter
        /// types.
        /// </summary>
        protected override Task<ListResultModel<TListModel>> GetNewPage(int rangeStart, int rangeEnd)
        {
            return _pagedListService.List(_state.Filter, _state.Order, rangeStart, rangeEnd)
                ?? throw new Exception($"'${nameof(IListModelService<TListModel, TFilterModel>)}' has not been implemented for '{typeof(TListModel)}' and '{typeof(TFilterModel)}'");
        }

        /// <summary>
        /// If the service still returns the model, it replaces the first loaded item with that id,
        /// or removes it when it no longer matches the filter. A null model is treated as a
        /// deletion and removes every loaded item with that id.
        /// </summary>
        public async Task NotifyUpdate(Guid id)
        {
            IsLoading = true;

            var updated = await _pagedListService.ListItem(id, _state.Filter);

            // Update updated item
            if (updated.Model != null)
            {
                // First throws when no loaded item has this id, so the updated item must already
                // be in the list.
                var index = _state.Items.IndexOf(_state.Items.First(m => m.Model.Id == id));
                if (!updated.MatchesFilter)
                {
                    _state.Items.RemoveAt(index);
                }
                else
                {
                    _state.Items[index] = updated;

                }
            }
            else // Remove deleted item (there may be more than one item matching as matching can be fuzzy or dupes created, remove them all)
            {
                _state.Items.RemoveAll(m => m.Model.Id == id);
            }

            IsLoading = false;
        }
    }
}
