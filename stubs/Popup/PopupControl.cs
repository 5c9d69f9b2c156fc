// Stand-in for Torrivo.Web.UI.Popup's PopupControl: a trigger and, while open, the content next to
// it in the same subtree, so cascading values reach the content.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Popup;

public class PopupControl : ComponentBase
{
	/// <summary>
	/// How long the content stays rendered with Closing set before it is removed, so styles can
	/// animate it out.
	/// </summary>
	private const int ClosingMilliseconds = 150;

	/// <summary>
	/// Receives whether the content is open.
	/// </summary>
	[Parameter]
	public RenderFragment<bool>? Trigger { get; set; }

	[Parameter]
	public RenderFragment<PopupControl>? Content { get; set; }

	[Parameter]
	public PopupPosition Position { get; set; } = PopupPosition.BelowRight;

	[Parameter]
	public PopupTriggerType TriggerType { get; set; } = PopupTriggerType.Click;

	/// <summary>
	/// Invoked after the content has been rendered on opening.
	/// </summary>
	[Parameter]
	public EventCallback OnContentShown { get; set; }

	/// <summary>
	/// True while the content is on its way out: still rendered, about to be removed.
	/// </summary>
	public bool Closing { get; private set; }

	private bool _open;
	private bool _justShown;

	public void Hide() => _ = HideAsync();

	private void Show()
	{
		Closing = false;
		if (_open)
			return;
		_open = true;
		_justShown = true;
		StateHasChanged();
	}

	private async Task HideAsync()
	{
		if (!_open || Closing)
			return;
		Closing = true;
		StateHasChanged();
		await Task.Delay(ClosingMilliseconds);
		// Showing again during the delay cancels the close.
		if (!Closing)
			return;
		Closing = false;
		_open = false;
		await InvokeAsync(StateHasChanged);
	}

	private void Toggle()
	{
		if (_open && !Closing)
			Hide();
		else
			Show();
	}

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (_justShown)
		{
			_justShown = false;
			await OnContentShown.InvokeAsync();
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		var open = _open && !Closing;
		builder.OpenElement(0, "popup-control");
		builder.AddAttribute(1, "open", open);
		if (TriggerType == PopupTriggerType.Hover)
		{
			// Enter and leave do not fire when the mouse moves between the trigger and the content.
			builder.AddAttribute(2, "onmouseenter", EventCallback.Factory.Create<MouseEventArgs>(this, Show));
			builder.AddAttribute(3, "onmouseleave", EventCallback.Factory.Create<MouseEventArgs>(this, Hide));
		}

		builder.OpenElement(4, "popup-trigger");
		if (TriggerType == PopupTriggerType.Click)
			builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Toggle));
		builder.AddContent(6, Trigger?.Invoke(open));
		builder.CloseElement();

		if (_open)
		{
			builder.OpenElement(7, "popup-content");
			builder.AddAttribute(8, "position", Position.ToString());
			builder.AddAttribute(9, "closing", Closing);
			builder.AddContent(10, Content?.Invoke(this));
			builder.CloseElement();
		}

		builder.CloseElement();
	}
}
