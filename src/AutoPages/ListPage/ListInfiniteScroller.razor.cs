/*
 * Loads the next page of a cascaded pageable data source when a visibility loader at the end of
 * the list scrolls into view. Entering the viewport only triggers a re-render; the load itself
 * happens in the following after-render pass, which checks that the loader is visible and that
 * loading is not disabled.
 */
using Torrivo.Web.UI.Components;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class ListInfiniteScroller : ComponentBase
{
	private ScrollVisibilityLoader visibilityLoader;

	[CascadingParameter] public required IPageableDataSource PageableDataSource { get; set; }

	/// <summary>
	/// Disabled on the last page or while a load is running; for example, CurrentPage 3 of
	/// TotalPages 3 disables it.
	/// </summary>
	private bool Disable => this.PageableDataSource.CurrentPage >= this.PageableDataSource.TotalPages ||
	                        this.PageableDataSource.IsLoading;

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (this.visibilityLoader is not null &&
		    this.visibilityLoader.IsInViewport &&
		    !this.Disable)
		{
			await this.PageableDataSource.LoadPage(this.PageableDataSource.CurrentPage + 1);
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "list-page-infinite-scroller");
		builder.AddAttribute(1, "torrivo-list-infinite-scroller");

		if (PageableDataSource.Initialised)
		{
			builder.OpenComponent<ScrollVisibilityLoader>(2);
			builder.AddComponentParameter(3, "Disable", Disable);
			builder.AddComponentParameter(4, "OnEnterViewport", EventCallback.Factory.Create(this, StateHasChanged));
			builder.AddComponentReferenceCapture(5, value => visibilityLoader = (ScrollVisibilityLoader)value);
			builder.CloseComponent();
		}

		builder.CloseElement();
	}
}
