/*
 * Renders a fixed not-found paragraph through a LayoutView, so the message appears inside
 * whichever layout component LayoutType names. NotFoundHandler passes the configured layout type
 * here when no custom not-found component is configured.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.NotFound;

/// <summary>
/// NotFoundDefault Razor Component file.
/// </summary>
[Authorize]
public class NotFoundDefault : ComponentBase {
	[Parameter]
	public Type LayoutType {
		get;
		set;
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		RenderFragment childContent = contentBuilder =>
			contentBuilder.AddMarkupContent(3, "<p>Nothing was found at this address.</p>");

		builder.OpenComponent<LayoutView>(0);
		builder.AddComponentParameter(1, "Layout", LayoutType);
		builder.AddAttribute(2, "ChildContent", childContent);
		builder.CloseComponent();
	}
}
