/*
 * Renders the body of a confirmation modal: an optional icon, the message, and confirm and deny
 * buttons. The buttons are wired to the cascading Blazored modal instance, so the code that showed
 * the modal learns the choice from the modal's result.
 */
using Blazored.Modal;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Dialogs;

/// <summary>
/// Modal content that asks a question; confirming closes the modal, denying cancels it.
/// </summary>
[Authorize]
public class ConfirmationPrompt : ComponentBase
{
	[CascadingParameter]
	public BlazoredModalInstance ModalInstance { get; set; } = default!;

	[Parameter]
	public string Message { get; set; } = "";

	[Parameter]
	public string ConfirmText { get; set; } = "";

	[Parameter]
	public string DeniedText { get; set; } = "";

	[Parameter]
	public string Icon { get; set; } = "";

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "confirmation-prompt");
		builder.AddAttribute(1, "torrivo-confirmation-prompt");
		// The icon element is emitted only when Icon is set. The sequence numbers stay fixed
		// either way, as Blazor's render diffing expects.
		if (!string.IsNullOrEmpty(Icon))
		{
			builder.OpenElement(2, "i");
			builder.AddAttribute(3, "class", Icon);
			builder.CloseElement();
		}
		builder.OpenElement(4, "p");
		builder.AddContent(5, Message);
		builder.CloseElement();
		builder.OpenElement(6, "button");
		builder.AddAttribute(7, "class", "confirm");
		// Confirming closes the modal with a plain ModalResult. Denying cancels it, so a caller
		// awaiting the result can tell the two choices apart.
		builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModalInstance.CloseAsync(new ModalResult())));
		builder.AddContent(9, ConfirmText);
		builder.CloseElement();
		builder.OpenElement(10, "button");
		builder.AddAttribute(11, "class", "deny");
		builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalInstance.CancelAsync));
		builder.AddContent(13, DeniedText);
		builder.CloseElement();
		builder.CloseElement();
	}
}
