/*
 * Renders page buttons between previous and next controls, and reports page changes to the parent
 * through CurrentPageChanged. SetPageRange rebuilds pageRange, the list of page numbers to show,
 * on every parameter set and after each page change made inside the component. BuildRenderTree
 * then renders one button per entry, plus an ellipsis wherever two consecutive entries skip pages.
 * When there is more than one page, the first and last pages are always listed, along with a
 * window of pages around CurrentPage.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;

namespace Torrivo.Web.UI.Components;

/// <summary>
/// Paginator Razor Component file.
/// </summary>
[Authorize]
public class Paginator : ComponentBase {
	private List<int> pageRange = new List<int>();

	[Parameter]
	public int CurrentPage {
		get;
		set;
	} = 1;

	[Parameter]
	public EventCallback<int> CurrentPageChanged {
		get;
		set;
	}

	[Parameter]
	[EditorRequired]
	public int TotalPages {
		get;
		set;
	}

	[Parameter]
	public int VisiblePageRange {
		get;
		set;
	} = 2;

	[Parameter]
	public string NextButtonText {
		get;
		set;
	} = "Next";

	[Parameter]
	public string PreviousButtonText {
		get;
		set;
	} = "Previous";

	protected override void OnParametersSet() {
		SetPageRange();
	}

	/// <summary>
	/// Example with TotalPages 10, CurrentPage 5 and VisiblePageRange 2: start is 2 and end is 9,
	/// the window is 3 to 7, and neither adjustment applies. The list becomes 1, 3, 4, 5, 6, 7, 10.
	/// </summary>
	protected virtual void SetPageRange() {
		pageRange = new List<int>();

		// With zero or one page the list stays empty, so only the previous and next buttons
		// render.
		if (TotalPages <= 1)
			return;

		pageRange.Add(1);

		var start = 2;
		var end = TotalPages - 1;
		var pageStart = Math.Max(start, CurrentPage - VisiblePageRange);
		var pageEnd = Math.Min(end, CurrentPage + VisiblePageRange);

		// Near the first page, the window is stretched right to start + 2 * VisiblePageRange. For
		// example, CurrentPage 1 of 10 with range 2 gives pages 2 to 6, keeping five middle pages
		// visible.
		if (CurrentPage - VisiblePageRange <= start)
			pageEnd = Math.Min(end, start + (VisiblePageRange * 2));

		// This mirrors the case above near the last page. For example, CurrentPage 10 of 10 with
		// range 2 gives a start of max(2, 9 - 4) = 5, so pages 5 to 9 are shown.
		if (CurrentPage + VisiblePageRange >= end)
			pageStart = Math.Max(start, end - (VisiblePageRange * 2));

		for (var i = pageStart; i <= pageEnd; ++i) {
			pageRange.Add(i);
		}

		pageRange.Add(TotalPages);
	}

	/// <summary>
	/// These guards match the disabled attributes, so a click that still arrives cannot move past
	/// page 1 or TotalPages.
	/// </summary>
	protected virtual async Task OnClickNext() {
		if (CurrentPage < TotalPages) {
			await ChangeToPage(CurrentPage + 1);
		}
	}

	protected virtual async Task OnClickPrevious() {
		if (CurrentPage > 1) {
			await ChangeToPage(CurrentPage - 1);
		}
	}

	/// <summary>
	/// CurrentPage is set locally before the parent is notified, and the range is rebuilt after the
	/// callback. This way the list matches the new page when this component renders after the
	/// click.
	/// </summary>
	protected virtual async Task ChangeToPage(int page) {
		CurrentPage = page;

		await CurrentPageChanged.InvokeAsync(CurrentPage);

		SetPageRange();
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		builder.OpenElement(0, "paginator");
		builder.AddAttribute(1, "torrivo-paginator");

		if (PreviousButtonText == "Previous") {
			builder.OpenElement(2, "button");
			// disabled is a boolean attribute, so it is present only while CurrentPage is 1 or
			// lower.
			builder.AddAttribute(3, "disabled", CurrentPage <= 1);
			builder.AddAttribute(4, "class", "inline previous");
			builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickPrevious));
			builder.AddAttribute(6, "torrivo-paginator");
			builder.AddContent(7, PreviousButtonText);
			builder.CloseElement();
		} else {
			builder.OpenElement(8, "button");
			builder.AddAttribute(9, "disabled", CurrentPage <= 1);
			builder.AddAttribute(10, "class", "inline previous");
			builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickPrevious));
			builder.AddAttribute(12, "torrivo-paginator");
			builder.AddMarkupContent(13, "<i class=\"fa-solid fa-chevron-left\" torrivo-paginator></i>");
			builder.CloseElement();
		}

		for (var i = 0; i < pageRange.Count; ++i) {
			// pageNumber is a per-iteration copy, so each click lambda below captures its own page
			// and not the shared loop counter.
			var pageNumber = pageRange[i];

			if (pageNumber >= 0 && pageNumber <= TotalPages) {
				builder.OpenElement(14, "button");
				builder.AddAttribute(15, "class", "page" + (CurrentPage == pageNumber ? " current" : ""));
				builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeToPage(pageNumber)));
				builder.AddAttribute(17, "torrivo-paginator");
				builder.AddContent(18, pageNumber);
				builder.CloseElement();
			}

			var next = i + 1;
			// An ellipsis is added only when the next entry is more than one page ahead. In the 1,
			// 3, ..., 7, 10 example it appears after 1 and after 7.
			if (next < pageRange.Count && pageRange[next] - pageNumber > 1)
				builder.AddMarkupContent(19, "<i class=\"fa-solid fa-ellipsis\" torrivo-paginator></i>");
		}

		if (NextButtonText != "Next") {
			builder.OpenElement(20, "button");
			builder.AddAttribute(21, "disabled", CurrentPage >= TotalPages);
			builder.AddAttribute(22, "class", "inline next");
			builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickNext));
			builder.AddAttribute(24, "torrivo-paginator");
			builder.AddMarkupContent(25, "<i class=\"fa-solid fa-chevron-right\" torrivo-paginator></i>");
			builder.CloseElement();
		} else {
			builder.OpenElement(26, "button");
			builder.AddAttribute(27, "disabled", CurrentPage >= TotalPages);
			builder.AddAttribute(28, "class", "inline next");
			builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickNext));
			builder.AddAttribute(30, "torrivo-paginator");
			builder.AddContent(31, NextButtonText);
			builder.CloseElement();
		}

		builder.CloseElement();
	}
}
