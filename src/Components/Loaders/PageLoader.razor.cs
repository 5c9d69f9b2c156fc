/*
 * Renders a page-level loading indicator: a page-loader wrapper element holding a LoadingSpinner
 * component, with no parameters or state of its own.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Loaders;

/// <summary>
/// PageLoader Razor Component file.
/// </summary>
[Authorize]
public class PageLoader : ComponentBase {
	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		builder.OpenElement(0, "page-loader");
		builder.AddAttribute(1, "torrivo-page-loader");
		builder.OpenComponent<LoadingSpinner>(2);
		builder.CloseComponent();
		builder.CloseElement();
	}
}
