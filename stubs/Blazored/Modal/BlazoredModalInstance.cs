// Stand-in for Blazored.Modal's BlazoredModalInstance: one open modal, an overlay with a titled box
// holding the requested component; it cascades itself so that component can close the modal.
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazored.Modal;

public class BlazoredModalInstance : ComponentBase
{
	/// <summary>
	/// The reference returned by IModalService.Show for this modal.
	/// </summary>
	[Parameter, EditorRequired]
	public IModalReference Modal { get; set; } = default!;

	private ModalReference Reference => (ModalReference)Modal;

	public Task CloseAsync(ModalResult result)
	{
		Reference.Service.Close(Reference, result);
		return Task.CompletedTask;
	}

	public Task CancelAsync() => CloseAsync(new ModalResult { Cancelled = true });

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "blazored-modal-overlay");
		// Only the close button cancels: the overlay has no click handler in this stub, unlike
		// Blazored.Modal, where a background click cancels by default.
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", Reference.Options.Class ?? "blazored-modal");
		builder.AddAttribute(4, "role", "dialog");

		builder.OpenElement(5, "div");
		builder.AddAttribute(6, "class", "modal-header");
		builder.OpenElement(7, "h3");
		builder.AddAttribute(8, "class", "modal-title");
		builder.AddContent(9, Reference.Title);
		builder.CloseElement();
		builder.OpenElement(10, "button");
		builder.AddAttribute(11, "type", "button");
		builder.AddAttribute(12, "class", "modal-close");
		builder.AddAttribute(13, "aria-label", "Close");
		builder.AddAttribute(14, "onclick", EventCallback.Factory.Create(this, CancelAsync));
		builder.AddContent(15, "×");
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(16, "div");
		builder.AddAttribute(17, "class", "modal-content");
		builder.OpenComponent<CascadingValue<BlazoredModalInstance>>(18);
		builder.AddComponentParameter(19, "Value", this);
		builder.AddComponentParameter(20, "IsFixed", true);
		builder.AddComponentParameter(21, "ChildContent", (RenderFragment)(content =>
		{
			content.OpenComponent(22, Reference.ComponentType);
			foreach (var parameter in Reference.Parameters.Values)
				content.AddComponentParameter(23, parameter.Key, parameter.Value);
			content.CloseComponent();
		}));
		builder.CloseComponent();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}
}
