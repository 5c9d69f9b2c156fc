/*
 * Renders a dropdown on top of PopupControl. The caller's DropdownSelected fragment becomes the
 * popup's trigger, and DropdownOptions becomes its content. Position and OnContentShown are
 * forwarded to the popup, and any unmatched attributes land on the outer dropdown element. The
 * rendered PopupControl instance is captured into the PopupControl property, so code holding this
 * component can reach the popup after rendering.
 */
using Torrivo.Web.UI.Popup;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components;

/// <summary>
/// Dropdown Razor Component file.
/// </summary>
[Authorize]
public class Dropdown : ComponentBase {
	[Parameter]
	[EditorRequired]
	public RenderFragment DropdownSelected {
		get;
		set;
	}

	[Parameter]
	[EditorRequired]
	public RenderFragment DropdownOptions {
		get;
		set;
	}

	/// <summary>
	/// Default value is <see cref="Popup.PopupPosition.BelowRight"/>
	/// </summary>
	[Parameter]
	public virtual PopupPosition Position {
		get;
		set;
	} = PopupPosition.BelowRight;

	/// <summary>
	/// Default value is true;
	/// </summary>
	[Parameter]
	public virtual bool UseFocusEvents {
		get;
		set;
	} = true;

	[Parameter]
	public virtual EventCallback OnContentShown {
		get;
		set;
	}

	[Parameter(CaptureUnmatchedValues = true)]
	public Dictionary<string, object> InputAttributes {
		get;
		set;
	}

	/// <summary>
	/// Assigned by the reference capture in BuildRenderTree, so it stays null until the first
	/// render has run.
	/// </summary>
	public PopupControl PopupControl {
		get;
		private set;
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		// PopupControl supplies its open state to this fragment. The indicator gets opened and
		// closed as boolean attributes, and Blazor omits a false boolean attribute, so only one of
		// the two is present at a time.
		RenderFragment<bool> trigger = opened => triggerBuilder => {
			triggerBuilder.OpenElement(7, "dropdown-selected");
			triggerBuilder.AddAttribute(8, "torrivo-dropdown");
			triggerBuilder.AddContent(9, DropdownSelected);
			triggerBuilder.AddMarkupContent(10, "\r\n                ");
			triggerBuilder.OpenElement(11, "dropdown-indicator");
			triggerBuilder.AddAttribute(12, "opened", opened);
			triggerBuilder.AddAttribute(13, "closed", !opened);
			triggerBuilder.AddAttribute(14, "torrivo-dropdown");
			triggerBuilder.CloseElement();
			triggerBuilder.CloseElement();
		};

		// The popup argument is ignored, so the options render the same way whatever the popup's
		// state.
		RenderFragment<PopupControl> content = popup => contentBuilder => {
			contentBuilder.OpenElement(16, "dropdown-options");
			contentBuilder.AddAttribute(17, "torrivo-dropdown");
			contentBuilder.AddContent(18, DropdownOptions);
			contentBuilder.CloseElement();
		};

		builder.OpenElement(0, "dropdown");
		// Unmatched attributes are added before torrivo-dropdown, so a caller cannot replace that
		// attribute.
		builder.AddMultipleAttributes(1, InputAttributes);
		builder.AddAttribute(2, "torrivo-dropdown");
		builder.OpenComponent<PopupControl>(3);
		builder.AddComponentParameter(4, "Position", Position);
		builder.AddComponentParameter(5, "OnContentShown", EventCallback.Factory.Create(this, OnContentShown));
		builder.AddAttribute(6, "Trigger", trigger);
		builder.AddAttribute(15, "Content", content);
		// Replaces PopupControl with the current child instance each time the reference is
		// captured.
		builder.AddComponentReferenceCapture(19, value => PopupControl = (PopupControl)value);
		builder.CloseComponent();
		builder.CloseElement();
	}
}
