// Stand-in for Blazored.Modal's CascadingBlazoredModal: renders its child content and, after it,
// one BlazoredModalInstance per open modal, which end when the address changes.
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Blazored.Modal;

public class CascadingBlazoredModal : ComponentBase, IDisposable
{
	[Parameter]
	public RenderFragment? ChildContent { get; set; }

	[Inject]
	private IModalService ModalService { get; set; } = default!;

	[Inject]
	private NavigationManager Navigation { get; set; } = default!;

	private ModalService Service => (ModalService)ModalService;

	protected override void OnInitialized()
	{
		Service.Changed += OnModalsChanged;
		Navigation.LocationChanged += OnLocationChanged;
	}

	/// <summary>
	/// Modals end with a result whose Cancelled is false in this stub, unlike Blazored.Modal, which
	/// cancels them on navigation.
	/// </summary>
	private void OnLocationChanged(object? sender, LocationChangedEventArgs e) => Service.CloseAll();

	private void OnModalsChanged() => InvokeAsync(StateHasChanged);

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.AddContent(0, ChildContent);
		foreach (var modal in Service.Modals)
		{
			builder.OpenComponent<BlazoredModalInstance>(1);
			builder.SetKey(modal);
			builder.AddComponentParameter(2, nameof(BlazoredModalInstance.Modal), modal);
			builder.CloseComponent();
		}
	}

	public void Dispose()
	{
		Service.Changed -= OnModalsChanged;
		Navigation.LocationChanged -= OnLocationChanged;
	}
}
