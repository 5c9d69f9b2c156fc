/*
 * Settings for one list page. ListPageFluentConfig fills them in, and AutoPageConfig registers
 * them per page type.
 */
namespace Torrivo.Web.UI.AutoPages.Config;

public class ListPageConfig : IAutoPageConfig
{
	public Type? ListPageType { get; set; }
	
	public bool UseCardView { get; set; }
	public bool ShowOrderSelect { get; set; }
	public bool UseInfiniteScrolling { get; set; }
	public bool UseModalDisplay { get; set; }
	public bool ShowAdditionalPaginator { get; set; }
	
	public int PageSize { get; set; }
	public List<int>? PageSizeOptions { get; set; }
	public int VisiblePageRange { get; set; }
	
	public bool ShowFilter { get; set; }
	public bool ShowAllFilterProperties { get; set; }
	public bool ShowCardViewToggle { get; set; }
	public bool HideStringFilters { get; set; }
	public bool RemoveUpdatedListItemOnFilterCheck { get; set; }
}


/// <summary>
/// Adds no members. The type argument makes this a distinct service type for each list page.
/// </summary>
public class ListPageConfig<TListPage> : ListPageConfig
{ }
