/*
 * Emits one fixed markup block, a loading-spinner element around a spinner element. It takes no
 * parameters, so every instance renders the same.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components;

/// <summary>
/// LoadingSpinner Razor Component file.
/// </summary>
[Authorize]
public class LoadingSpinner : ComponentBase {
	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		builder.AddMarkupContent(0, "<loading-spinner torrivo-loading-spinner><spinner torrivo-loading-spinner></spinner></loading-spinner>");
	}
}
