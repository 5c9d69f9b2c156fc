// Stand-in for Torrivo.Web.UI.Dialog's DialogOutlet: renders the DialogService's open dialogs.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Dialog;

public class DialogOutlet : ComponentBase, IDisposable
{
	[Inject]
	private DialogService DialogService { get; set; } = default!;

	protected override void OnInitialized() => DialogService.Changed += OnDialogsChanged;

	private void OnDialogsChanged() => InvokeAsync(StateHasChanged);

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "dialog-outlet");
		foreach (var dialog in DialogService.Dialogs)
			builder.AddContent(1, dialog);
		builder.CloseElement();
	}

	public void Dispose() => DialogService.Changed -= OnDialogsChanged;
}
