/*
 * Wraps a display data source for one model and exposes it to ChildContent, restoring the source's
 * State from persisted component state when an entry exists and otherwise loading it by ModelId.
 * During initialization it registers a persisting callback that writes the current State under
 * StateName, so a later render can take it instead of loading again. It re-renders whenever the
 * source raises PropertyChanged, and Dispose releases both the persisting registration and that
 * handler.
 */
using System.ComponentModel;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.DisplayPage;

[Authorize]
public partial class CascadingDisplayState<TDisplayModel>
	: ComponentBase, IDisposable
	where TDisplayModel : IEntityDisplayModel
{
	/// <summary>
	/// Key used for both restoring and persisting, so two instances for the same model type share
	/// one entry unless a distinct name is passed.
	/// </summary>
	[Parameter]
	public string StateName { get; set; } = $"{typeof(TDisplayModel).Name}-DisplayState";
	private PersistingComponentStateSubscription _subscription;
	
	[Inject]
	public required DisplayDataSource<TDisplayModel> DataSource {  protected get; init; }
	
	[Parameter]
	public Guid ModelId { get; set; }
	
	[Inject]
	public required PersistentComponentState ApplicationState { protected get; init; }
	[Parameter, EditorRequired]
	public RenderFragment<DisplayDataSource<TDisplayModel>> ChildContent { get; set; } = default!;

	private bool _propertyChangedSubscribed = false;

	
	private void HandlePropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		this.StateHasChanged();
	}
	
	protected override void OnInitialized()
	{
	}
	
	protected override async Task OnInitializedAsync()
	{
		_subscription = ApplicationState.RegisterOnPersisting(PersistDisplayState);

		if (ApplicationState.TryTakeFromJson<DisplayDataSourceState<TDisplayModel>>(StateName, out var restored))
		{
			DataSource.State = restored;
		}
		else
		{
			await DataSource.Init(ModelId);
		}

		if (!_propertyChangedSubscribed)
		{
			DataSource.PropertyChanged += HandlePropertyChanged;
			_propertyChangedSubscribed = true;
		}
	}

	private Task PersistDisplayState()
	{
		ApplicationState.PersistAsJson(StateName, DataSource.State);
		return Task.CompletedTask;
	}

	public void Dispose()
	{
		_subscription.Dispose();
		if (_propertyChangedSubscribed)
		{
			DataSource.PropertyChanged -= HandlePropertyChanged;
		}
	}
}
