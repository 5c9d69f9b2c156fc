/*
 * Chooses what to show for an unmatched address using the injected UIGlobalConfig. A configured
 * NotFoundType is rendered through DynamicComponent. Otherwise NotFoundDefault is shown inside the
 * configured LayoutType.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Torrivo.Web.UI.Config;

namespace Torrivo.Web.UI.Components.NotFound;

/// <summary>
/// NotFoundHandler Razor Component file.
/// </summary>
[Authorize]
public class NotFoundHandler : ComponentBase {
	[Inject]
	private UIGlobalConfig _config {
		get;
		set;
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		if (_config.NotFoundType != null) {
			builder.OpenComponent<DynamicComponent>(0);
			builder.AddComponentParameter(1, "Type", _config.NotFoundType);
			builder.CloseComponent();
			// Returning here keeps the default page from rendering beside the custom one.
			return;
		}

		builder.OpenComponent<NotFoundDefault>(2);
		builder.AddComponentParameter(3, "LayoutType", _config.LayoutType);
		builder.CloseComponent();
	}
}
