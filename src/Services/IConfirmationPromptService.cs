/*
 * Declares an async yes/no prompt in which only the title is required. The shown callers continue
 * only when it returns true.
 */
namespace Torrivo.Web.UI.Services;

public interface IConfirmationPromptService
{
    Task<bool> Confirm(string title,
                       string message = "Are you sure?",
                       string confirmText = "Yes",
                       string deniedText = "No",
                       string icon = "");
}
