/*
 * Splits data-source capabilities into small interfaces that a source can combine. Every one
 * except IOrderableDataSource extends IDataSource, which reports loading state, raises
 * property-change events and can be refreshed. Updateable sources are told by id that one item
 * changed, as the list helpers do after a modal. Pageable, searchable and orderable sources add
 * paging, filtering and ordering.
 */
using System.ComponentModel;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Ordering;

namespace Torrivo.Web.UI.Services.DataSource;

public interface IDataSource : INotifyPropertyChanged
{
    bool Initialised { get; }
    
    bool IsLoading { get; }

    Task Refresh();
}

public interface IUpdateableDataSource : IDataSource
{
    Task NotifyUpdate(Guid id);
}

public interface IListDataSource : IDataSource
{

}

public interface IListDataSource<TItem> : IListDataSource
{
    IReadOnlyList<EntityListItem<TItem>> Items { get; }
}

public interface IPageableDataSource : IDataSource
{
    int PageSize { get; }

    void Clear();
    
    Task LoadPage(int pageNumber);

    int CurrentPage { get; }
    
    int TotalPages { get; }
    
    int TotalItems { get; }

    int RangeStart { get; }

    int RangeEnd { get; }

    Task ChangePageSize(int pageSize);
    
}

public interface IOrderableDataSource
{
    OrderInfoModel Order { get; }

    Task Refresh(OrderInfoModel order);
    
}

public interface ISearchableDataSource<TFilterModel> : IDataSource
{
    Task Refresh(TFilterModel filter);
    TFilterModel Filter { get; }
}
