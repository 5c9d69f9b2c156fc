/*
 * Renders a text input tied to SearchValue and reports edits through SearchValueChanged, with an
 * optional button after it. The input listens to onchange rather than oninput, so the parent hears
 * about a new value only when the browser fires change, not on each keystroke.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components;

/// <summary>
/// SearchBar Razor Component file.
/// </summary>
[Authorize]
public class SearchBar : ComponentBase {
	[Parameter]
	public string SearchValue {
		get;
		set;
	}

	[Parameter]
	public EventCallback<string> SearchValueChanged {
		get;
		set;
	}

	[Parameter]
	public string Placeholder { 
		get; 
		set; 
	} = "Search terms...";

	/// <summary>
	/// Whether the button should also be displayed.
	/// </summary>
	[Parameter]
	public bool WithButton {
		get;
		set;
	} = true;

	/// <summary>
	/// Updates the local SearchValue before notifying the parent, so the input keeps the typed text
	/// even if the parent does not pass it back.
	/// </summary>
	private async Task OnInputChanged(ChangeEventArgs args) {
		// A null event or null value becomes a null SearchValue instead of throwing.
		SearchValue = args?.Value?.ToString();
		await SearchValueChanged.InvokeAsync(SearchValue);
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		builder.OpenElement(0, "search-bar");
		builder.AddAttribute(1, "torrivo-search-bar");
		builder.OpenElement(2, "input");
		builder.AddAttribute(3, "type", "text");
		builder.AddAttribute(4, "placeholder", Placeholder);
		builder.AddAttribute(5, "value", SearchValue);
		builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInputChanged));
		builder.AddAttribute(7, "torrivo-search-bar");
		builder.CloseElement();

		if (WithButton)
			builder.AddMarkupContent(8, "<button class=\"inline\" torrivo-search-bar></button>");

		builder.CloseElement();
	}
}
