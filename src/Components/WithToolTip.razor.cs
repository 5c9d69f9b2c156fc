/*
 * Wraps ChildContent in a hover-triggered PopupControl that shows Message as a tooltip at
 * Position, which defaults to above. The tooltip element is rendered only when Message contains
 * non-whitespace text, so an unset or blank message still lets the popup open, just with no
 * tooltip inside.
 */
using Torrivo.Web.UI.Popup;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components;

/// <summary>
/// WithToolTip Razor Component file.
/// </summary>
[Authorize]
public class WithToolTip : ComponentBase {
	[Parameter]
	[EditorRequired]
	public RenderFragment ChildContent {
		get;
		set;
	}

	[Parameter]
	public string Message {
		get;
		set;
	}

	private bool MessageIsSet() {
		// Trimming first means a whitespace-only message such as "  " counts as unset. A null
		// Message passes through ?. as null and counts as unset as well.
		return !(string.IsNullOrEmpty(this.Message?.Trim()));
	}

	[Parameter]
	public PopupPosition Position {
		get;
		set;
	} = PopupPosition.Above;

	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		RenderFragment<bool> trigger = _ => triggerBuilder => triggerBuilder.AddContent(4, ChildContent);

		RenderFragment<PopupControl> content = popup => contentBuilder => {
			if (MessageIsSet()) {
				contentBuilder.OpenElement(6, "tooltip");
				// Exposes the popup's Closing state on the tooltip element as its closing
				// attribute.
				contentBuilder.AddAttribute(7, "closing", popup.Closing);
				contentBuilder.AddAttribute(8, "torrivo-with-tool-tip");
				contentBuilder.AddContent(9, Message);
				contentBuilder.CloseElement();
			}
		};

		builder.OpenComponent<PopupControl>(0);
		builder.AddComponentParameter(1, "TriggerType", PopupTriggerType.Hover);
		builder.AddComponentParameter(2, "Position", Position);
		builder.AddAttribute(3, "Trigger", trigger);
		builder.AddAttribute(5, "Content", content);
		builder.CloseComponent();
	}
}
