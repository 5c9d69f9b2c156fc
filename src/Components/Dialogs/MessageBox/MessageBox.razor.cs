/*
 * Renders the body of a message modal, the message and a single button, inside the cascading
 * Blazored modal instance that MessageBoxService shows it in.
 */
using Blazored.Modal;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Dialogs.MessageBox;

/// <summary>
/// Modal content with a message and one button that closes the modal.
/// </summary>
[Authorize]
public class MessageBox : ComponentBase
{
	[CascadingParameter]
	public BlazoredModalInstance ModalInstance { get; set; } = default!;

	[Parameter]
	public string Message { get; set; } = "";

	[Parameter]
	public string ButtonText { get; set; } = "OK";

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "message-box");
		builder.AddAttribute(1, "torrivo-message-box");
		builder.OpenElement(2, "p");
		builder.AddContent(3, Message);
		builder.CloseElement();
		builder.OpenElement(4, "button");
		// Closing with a ModalResult ends the modal normally, which lets InfoMessageBox's await on
		// the result return.
		builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModalInstance.CloseAsync(new ModalResult())));
		builder.AddContent(6, ButtonText);
		builder.CloseElement();
		builder.CloseElement();
	}
}
