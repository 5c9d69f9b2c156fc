using Blazored.Modal;
using Blazored.Modal.Services;
using Torrivo.DependencyInjection;

namespace Torrivo.Web.UI.Components.Dialogs.MessageBox;

/// <summary>
/// Shows messages in a modal and finishes when the user closes it.
/// </summary>
public class MessageBoxService
{
	[Inject]
	public required IModalService _modalService { private get; init; }

	public async Task InfoMessageBox(string title, string message, string button)
	{
		var parameters = new ModalParameters();
		parameters.Add(nameof(MessageBox.Message), message);
		parameters.Add(nameof(MessageBox.ButtonText), button);

		await _modalService.Show<MessageBox>(title, parameters, new ModalOptions { Class = "blazored-modal message-box info" }).Result;
	}
}
