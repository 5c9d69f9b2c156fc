/*
 * Shows a ConfirmationPrompt dialog through the injected modal service and turns how it closes
 * into a yes/no answer. The message, button texts and icon are passed to the dialog as modal
 * parameters.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using Torrivo.DependencyInjection;
using Torrivo.Web.UI.Components.Dialogs;

namespace Torrivo.Web.UI.Services;

[Obsolete("Use Message Box Service Instead")]
public class ConfirmationPromptService : IConfirmationPromptService
{
    [Inject]
    public required IModalService _modalService { private get; init; }

    public async Task<bool> Confirm(string title, string message = "Are you sure?", string confirmText = "Yes", string deniedText = "No", string icon = "")
    {
        var parameters = new ModalParameters();
        parameters.Add("Message", message);
        parameters.Add("ConfirmText", confirmText);
        parameters.Add("DeniedText", deniedText);
        parameters.Add("Icon", icon);

        var options = new ModalOptions { Class = "blazored-modal confirmation-prompt" };

        var modal = _modalService.Show<ConfirmationPrompt>(title, parameters, options);
        var result = await modal.Result;

        // Any close that is not a cancellation counts as confirmation, whatever data the result
        // carries.
        return !result.Cancelled;
    }
}
