/*
 * Renders one UIAction as an ActionButton inside a WithToolTip, all wrapped in an auto-action
 * element. Clicking runs the action's ClickHandler with Context, or navigates to Href when there
 * is no handler. The same CSS class string goes on the wrapper and on the button. IconOnly hides
 * the text label, and the tooltip then shows the name instead.
 */
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Utilities;
using Torrivo.Web.UI.Components;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.Actions;

[Authorize]
public class AutoAction<TActionContext> : ComponentBase
	where TActionContext : IActionContext
{
	[Inject] private NavigationManager _nav { get; set; } = default!;
	[Parameter, EditorRequired]
	public UIAction<TActionContext>? Action { get; set; } = null!;
	[Parameter, EditorRequired]
	public TActionContext? Context { get; set; } = default!;
	[Parameter]
	public bool IconOnly { get; set; } = false;
	[Parameter]
	public bool Focus { get; set; } = false;

	/// <inheritdoc />
	protected override void OnParametersSet()
	{
		// An action must use one way of running, not both. This check runs on every parameter set,
		// so a bad action throws before the first render.
		if (Action.ClickHandler != null && !string.IsNullOrWhiteSpace(Action.Href))
		{
			throw new Exception("UIAction cannot contain both a 'Href' and a 'ClickHandler'. Only one should be supplied.");
		}
	}

	protected virtual string ButtonClass()
	{
		// For example, an icon-only action gets "icon-only inline " followed by the formatted
		// name, and IsPrimaryAction is ignored. Otherwise the prefix is "primary " or "secondary
		// ".
		return (IconOnly ? "icon-only inline " : (Action.IsPrimaryAction ? "primary " : "secondary ")) + Action.Name.cssformat();
	}

	protected virtual string ToolTipMessage()
	{
		// A disabled action always shows its reason, or an empty string when it has none. This
		// applies even when IconOnly is set.
		if (Action.Disabled)
		{
			return Action?.DisabledReason ?? "";
		}

		// The name appears as a tooltip only when the label span is not rendered; with a visible
		// label the tooltip is empty.
		if (!IconOnly) return "";
		return Action?.Name ?? "";
	}

	protected async Task HandleOnClick()
	{
		// ClickHandler takes precedence. Href is used only when no handler is set.
		if (Action?.ClickHandler is not null)
		{
			await Action.ClickHandler(Context);
		}
		else if (!string.IsNullOrEmpty(Action?.Href))
		{
			_nav.NavigateTo(Action.Href);
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "auto-action");
		builder.AddAttribute(1, "class", ButtonClass());
		builder.AddAttribute(2, "torrivo-auto-action");
		builder.OpenComponent<WithToolTip>(3);
		builder.AddComponentParameter(4, "Message", ToolTipMessage());
		builder.AddAttribute(5, "ChildContent", (RenderFragment)(buttonBuilder =>
		{
			buttonBuilder.OpenComponent<ActionButton>(6);
			buttonBuilder.AddComponentParameter(7, "disabled", Action.Disabled);
			buttonBuilder.AddComponentParameter(8, "class", ButtonClass());
			buttonBuilder.AddComponentParameter(9, "primary-action", Action.IsPrimaryAction);
			buttonBuilder.AddComponentParameter(10, "focus", Focus);
			buttonBuilder.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create(this, HandleOnClick));
			buttonBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(contentBuilder =>
			{
				// The icon element is added only for a non-empty Icon, so an icon-only action with
				// no icon renders an empty button.
				if (!string.IsNullOrEmpty(Action.Icon))
				{
					contentBuilder.OpenElement(13, "i");
					contentBuilder.AddAttribute(14, "class", Action.Icon);
					contentBuilder.AddAttribute(15, "torrivo-auto-action");
					contentBuilder.CloseElement();
				}
				if (!IconOnly)
				{
					contentBuilder.OpenElement(16, "span");
					contentBuilder.AddAttribute(17, "torrivo-auto-action");
					contentBuilder.AddContent(18, Action.Name);
					contentBuilder.CloseElement();
				}
			}));
			buttonBuilder.CloseComponent();
		}));
		builder.CloseComponent();
		builder.CloseElement();
	}
}
