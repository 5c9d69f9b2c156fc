/*
 * Base for paged, searchable, orderable lists whose subclasses supply only GetNewPage. All mutable
 * list state lives in one state object: filter, order, page size, latest page info and the
 * accumulated items. That object can be swapped wholesale through State, and Items is a read-only
 * view over its item list. LoadPage appends a page's items and replaces the page info. Initialise,
 * Refresh and ChangePageSize clear the items first and then load a page, so the derived paging
 * figures describe the last page fetched.
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Paging;
using Torrivo.Web.Shared.Services.Filtering;

namespace Torrivo.Web.UI.Services.DataSource
{
    public abstract class PageableDataSource<TModel, TFilterModel> : DataSource, IListDataSource<TModel>, IPageableDataSource, ISearchableDataSource<TFilterModel>, IOrderableDataSource
        where TFilterModel : new()
    {
        /// <summary>
        /// Replaced as a whole by the State setter, after which Items must be rebuilt over the new
        /// list.
        /// </summary>
        protected PageableDataSourceData<TModel, TFilterModel> _state = new PageableDataSourceData<TModel, TFilterModel>();

        public PageableDataSource()
        {
            InitReadonlyList();
        }

        /// <summary>
        /// Clamped to at least 1 so the paging arithmetic cannot divide by zero. At size 25,
        /// RangeStart 50 gives CurrentPage 3 and TotalItemCount 51 gives TotalPages 3. Both no page
        /// info and 0 items give TotalPages 1, the latter as (-1/25)+1.
        /// </summary>
        private int _pageSize => Math.Max(1, PageSize);

        /// <inheritdoc/>
        public TFilterModel Filter => _state.Filter;

        /// <inheritdoc/>
        public OrderInfoModel? Order => _state.Order;

        /// <inheritdoc/>
        public int PageSize => _state.PageSize;

        /// <inheritdoc/>
        public int CurrentPage => ((_state.CurrentPageInfo?.RangeStart ?? 1) / _pageSize) + 1;

        /// <inheritdoc/>
        public int TotalPages => (((_state.CurrentPageInfo?.TotalItemCount ?? 1) - 1) / _pageSize) + 1;

        /// <inheritdoc/>
        public int TotalItems => _state.CurrentPageInfo?.TotalItemCount ?? 0;

        /// <inheritdoc/>
        public IReadOnlyList<EntityListItem<TModel>> Items { get; private set; }

        /// <inheritdoc/>
        public int RangeStart => _state?.CurrentPageInfo?.RangeStart ?? 0;

        /// <inheritdoc/>
        public int RangeEnd => _state?.CurrentPageInfo?.RangeEnd ?? 0;

        /// <summary>
        /// Setting replaces all list state, rewraps Items over the new list, clears IsLoading and
        /// marks the source initialised without fetching anything.
        /// </summary>
        public PageableDataSourceData<TModel, TFilterModel> State
        {
            get => _state;
            set
            {
                _state = value;
                InitReadonlyList();
                IsLoading = false; // If we just overwrote the state, inadvertently overwriting IsLoading with the default of false isn't a terrible thing!!

                // Initialise it
                Initialised = true;
            }
        }

        /// <summary>
        /// AsReadOnly wraps rather than copies, so Clear and AddRange on the same list show through
        /// Items; only a new list needs a new wrapper. In the constructor, the field initialiser
        /// has already created the state, so State is non-null here.
        /// </summary>
        private void InitReadonlyList()
        {
            Items = State.Items.AsReadOnly();
        }

        /// <inheritdoc/>
        public async Task Initialise(int pageSize = 25, int pageNumber = 1, TFilterModel filter = default, OrderInfoModel order = null)
        {
            // A null filter or order keeps the current one, and the page size is stored before
            // loading so LoadPage computes its range with it.
            _state.PageSize = pageSize;

            _state.Filter = filter ?? _state.Filter;
            _state.Order = order ?? _state.Order;

            Clear();
            await LoadPage(pageNumber);

            // Initialise it
            Initialised = true;
        }

        /// <inheritdoc/>
        public void Clear()
        {
            _state.Items.Clear();
        }

        /// <inheritdoc/>
        public virtual async Task LoadPage(int pageNumber)
        {
            // Page 3 at size 25 requests rangeStart 50 and rangeEnd 75.
            if (pageNumber < 1)
            {
                throw new InvalidOperationException("Page number must be >= 1");
            }

            IsLoading = true;
            int rangeStart = (pageNumber - 1) * _pageSize;
            int rangeEnd = rangeStart + _pageSize;
            var list = await GetNewPage(rangeStart, rangeEnd);
            _state.CurrentPageInfo = list.PageInfo;
            // Items are appended, not replaced, so successive LoadPage calls accumulate; callers
            // wanting a fresh page clear first, as Refresh does.
            _state.Items.AddRange(list.Items.Select(i => new EntityListItem<TModel>(i, true)));
            IsLoading = false;
        }

        protected abstract Task<ListResultModel<TModel>> GetNewPage(int rangeStart, int rangeEnd);

        /// <inheritdoc/>
        public async Task Refresh(OrderInfoModel order)
        {
            _state.Order = order ?? _state.Order;
            await Refresh();
        }

        /// <inheritdoc/>
        public async Task Refresh(TFilterModel filter)
        {
            _state.Filter = filter ?? _state.Filter;
            await Refresh();
        }

        /// <summary>
        /// Reloads page 1 with the current filter, order and size, keeping IsLoading set across the
        /// whole clear-and-load.
        /// </summary>
        public async override Task Refresh()
        {
            IsLoading = true;
            Clear();
            await LoadPage(1);
            IsLoading = false;
        }

        /// <inheritdoc/>
        public async Task ChangePageSize(int pageSize)
        {
            // Changing the size reloads from page 1 instead of keeping the current page.
            _state.PageSize = pageSize;
            await Refresh();
        }
    }
}
