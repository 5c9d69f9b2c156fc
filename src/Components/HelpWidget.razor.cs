/*
 * Renders a help widget as a PopupControl. Its trigger is a static button and its content is a
 * fixed block holding two links. Both fragments ignore their arguments, so the button and links
 * look the same whether the popup is open or closed. Position and trigger behaviour are left to
 * PopupControl's defaults, because no parameters are passed.
 */
using Torrivo.Web.UI.Popup;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components;

/// <summary>
/// Help widget Razor Component file.
/// </summary>
[Authorize]
public class HelpWidget : ComponentBase {
	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		RenderFragment<bool> trigger = _ => triggerBuilder =>
			triggerBuilder.AddMarkupContent(4, "<button class=\"widget help\" torrivo-help-widget></button>");

		RenderFragment<PopupControl> content = _ => contentBuilder =>
			contentBuilder.AddMarkupContent(6, "<help-options class=\"popup-content\" torrivo-help-widget><a href=\"#\" torrivo-help-widget>Help</a>\r\n\t\t\t\t<a href=\"#\" torrivo-help-widget>Contact Support</a></help-options>");

		builder.OpenElement(0, "help-widget");
		builder.AddAttribute(1, "torrivo-help-widget");
		builder.OpenComponent<PopupControl>(2);
		builder.AddAttribute(3, "Trigger", trigger);
		builder.AddAttribute(5, "Content", content);
		builder.CloseComponent();
		builder.CloseElement();
	}
}
