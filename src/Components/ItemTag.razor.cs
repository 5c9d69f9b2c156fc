/*
 * Renders one item as a tag, with an optional delete button and either caller-supplied content or
 * a SummaryFor fallback. The delete button appears only when OnDelete has a handler, and clicking
 * it invokes OnDelete with the current Item.
 */
using Torrivo.Web.UI.Popup;
using Torrivo.Web.UI.Components.Forms.SummaryFor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;

namespace Torrivo.Web.UI.Components;

/// <summary>
/// ItemTag&lt;TItem&gt; Razor Component file.
/// </summary>
[Authorize]
public class ItemTag<TItem> : ComponentBase {
	[Parameter]
	public RenderFragment<TItem> ChildContent {
		get;
		set;
	}

	[Parameter]
	public EventCallback<TItem> OnDelete {
		get;
		set;
	}

	[Parameter]
	public TItem Item {
		get;
		set;
	}
		
	/// <summary>
	/// Passes the tag's own Item, so the parent learns which tag was deleted without any extra
	/// lookup.
	/// </summary>
	private async Task OnClick_Delete() {
		await OnDelete.InvokeAsync(Item);
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		builder.OpenElement(0, "item-tag");
		builder.AddAttribute(1, "type", typeof(TItem));
		builder.AddAttribute(2, "torrivo-item-tag");

		if (OnDelete.HasDelegate) {
			builder.OpenElement(3, "button");
			builder.AddAttribute(4, "class", "delete");
			builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick_Delete));
			// Stopping propagation keeps the delete click from also reaching click handlers on
			// enclosing elements.
			builder.AddEventStopPropagationAttribute(6, "onclick", true);
			builder.AddAttribute(7, "torrivo-item-tag");
			builder.CloseElement();
		}

		// When ChildContent is given, it fully replaces the SummaryFor fallback and receives Item
		// as its argument.
		if (ChildContent != null) {
			builder.AddContent(8, ChildContent(Item));
		} else {
			builder.OpenComponent<SummaryFor<TItem>>(9);
			builder.AddComponentParameter(10, "Value", Item);
			builder.CloseComponent();
		}

		builder.CloseElement();
	}
}
