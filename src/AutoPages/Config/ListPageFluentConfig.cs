namespace Torrivo.Web.UI.AutoPages.Config;

public class ListPageFluentConfig<TPage>
{
	private readonly ListPageConfig _config;
	/// <summary>
	/// Tracks whether ShowOrderSelect was called, so that UseCardView does not overwrite the
	/// caller's choice, whatever order the calls come in.
	/// </summary>
	private bool _orderSelectExplicitlyConfigured = false;
	
	public ListPageFluentConfig(ListPageConfig config)
	{
		_config              = config;
		// Setting ListPageType here is what lets ConfigureListPage accept this config.
		_config.ListPageType = typeof(TPage);
	}

	/// <summary>
	/// Specifies that the list page should be displayed in card view
	/// ShowOrderSelect is not set if explicitly configured
	/// </summary>
	public ListPageFluentConfig<TPage> UseCardView()
	{
		// Card view turns the order select on by default, unless ShowOrderSelect was called before
		// it; a call made afterwards still wins.
		if (!_orderSelectExplicitlyConfigured)
		{
			_config.ShowOrderSelect = true;
		}
		_config.UseCardView     = true; 
		return this;
	}

	/// <param name="show">Whether to show the default 'Orders By' </param>
	public ListPageFluentConfig<TPage> ShowOrderSelect(bool show = true)
	{
		_config.ShowOrderSelect = show;
		// Marked even when show is true, so that a later UseCardView never changes this value.
		_orderSelectExplicitlyConfigured = true;
		return this;
	}
	
	public ListPageFluentConfig<TPage> ShowFilter(bool show = true)
	{
		_config.ShowFilter = show;
		return this;
	}
	
	public ListPageFluentConfig<TPage> ShowAllFilterProperties(bool show = true)
	{
		_config.ShowAllFilterProperties = show;
		return this;
	}
	
	public ListPageFluentConfig<TPage> HideStringFilterProperties(bool hide = true)
	{
		_config.HideStringFilters = hide;
		return this;
	}
	public ListPageFluentConfig<TPage> ShowCardViewToggle(bool show = true)
	{
		_config.ShowCardViewToggle = show;
		return this;
	}
	
	/// <summary>
	/// Specify whether the related auto page should be displayed in a modal.
	/// </summary>
	public ListPageFluentConfig<TPage> UseModalDisplay()
	{
		_config.UseModalDisplay = true;
		return this;
	}
	
	/// <summary>
	/// Specifies that the list page should use infinite scrolling, rather than pagination
	/// </summary>
	public ListPageFluentConfig<TPage> UseInfiniteScrolling()
	{
		_config.UseInfiniteScrolling = true;
		return this;
	}
	
	/// <summary>
	/// Specifies that the list page should remove the list item from the list in the instance that a filter has been returned.
	/// </summary>
	public ListPageFluentConfig<TPage> RemoveUpdatedListItemOnFilterCheck(bool remove = true)
	{
		_config.RemoveUpdatedListItemOnFilterCheck = remove;
		return this;
	}
	
	/// <summary>
	/// Specifies the number of items shown per page.
	/// </summary>
	public ListPageFluentConfig<TPage> PageSize(int size)
	{
		_config.PageSize = size;
		return this;
	}
	
	/// <summary>
	/// Specifies that the 'page size options' should be used when paginating the list page
	/// </summary>
	public ListPageFluentConfig<TPage> PageSizeOptions(params int[] sizes)
	{
		// The list is copied from the array, so later changes to the caller's array do not reach
		// the config.
		_config.PageSizeOptions = sizes.ToList();
		return this;
	}
	
	/// <summary>
	/// Specifies the range of pages visible in the paginator.
	/// </summary>
	public ListPageFluentConfig<TPage> VisiblePageRange(int range)
	{
		_config.VisiblePageRange = range;
		return this;
	}
}
