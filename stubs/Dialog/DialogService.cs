// Stand-in for Torrivo.Web.UI.Dialog's DialogService and AddTorrivoDialog registration. src calls no
// member of DialogService, so it only keeps the dialogs that DialogOutlet renders.
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Torrivo.Web.UI.Dialog;

public class DialogService
{
	private readonly List<RenderFragment> _dialogs = new();

	public IReadOnlyList<RenderFragment> Dialogs => _dialogs;

	/// <summary>
	/// Raised when a dialog is shown or closed.
	/// </summary>
	public event Action? Changed;

	public void Show(RenderFragment dialog)
	{
		_dialogs.Add(dialog);
		Changed?.Invoke();
	}

	public void Close(RenderFragment dialog)
	{
		_dialogs.Remove(dialog);
		Changed?.Invoke();
	}
}

public static class DialogServiceCollectionExtensions
{
	public static IServiceCollection AddTorrivoDialog(this IServiceCollection services)
		=> services.AddSingleton<DialogService>();
}
