/*
 * Supplies a pageable list data source to its child content as a cascading value. It restores the
 * data source state from persisted component state when an entry exists, and otherwise builds the
 * state from parameters, injected initializers and the page query parameter. During initialization
 * it registers a persisting callback that saves the data source state under StateName. It then
 * subscribes to the data source's PropertyChanged so that any change re-renders this component.
 * Dispose releases the persisting subscription and removes the handler if it was added.
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.Services.DataSource;
using Torrivo.Web.UI.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class CascadingListState<TListModel, TFilterModel> : ComponentBase, IDisposable
	where TListModel : IEntityListModel
	where TFilterModel : new()
{
	[Parameter] public RenderFragment<PageableListDataSource<TListModel, TFilterModel>> ChildContent { get; set; }

	[Parameter] public int PageSize { get; set; } = 25;

	[Parameter] public TFilterModel Filter { get; set; }

	[Parameter] public Torrivo.Web.Shared.Models.Ordering.OrderInfoModel? Order { get; set; }

	[Parameter] public string StateName { get; set; } = $"{typeof(TListModel).Name}-ListState";

	[Inject] public PageableListDataSource<TListModel, TFilterModel> DataSource { get; set; }

	[Inject] protected NavigationManager NavigationManager { get; set; }

	[Inject] protected Torrivo.Web.UI.Services.Navigation.NavigationManagerSerializer
		NavigationSerializer { get; set; }

	[Inject] protected PersistentComponentState ApplicationState { get; set; }

	[Inject] protected ListStateFilterInitializer<TListModel, TFilterModel> FilterModelInitializer { get; set; }

	[Inject] protected ListStateOrderInitializer<TListModel> OrderModelInitializer { get; set; }

	private PersistingComponentStateSubscription _subscription;

	private bool _propertyChangedSubscribed = false;

	private void HandlePropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) =>
		StateHasChanged();

	protected override Task OnInitializedAsync()
	{
		return InitialiseListState();
	}

	public virtual async Task InitialiseListState()
	{
		// The subscription is kept so Dispose can release it; PersistListState writes
		// DataSource.State under the same StateName key that is read just below.
		_subscription = ApplicationState.RegisterOnPersisting(PersistListState);

		// When an entry exists under StateName, it replaces the data source state as a whole and
		// both initializers are skipped.
		if (ApplicationState.TryTakeFromJson<PageableDataSourceData<TListModel, TFilterModel>>(
			    StateName,
			    out var cachedData))
		{
			DataSource.State = cachedData;
		}
		else
		{
			// Find filter model
			var filter = Filter ?? await FilterModelInitializer.InitFilterModel();

			// An explicit Filter or Order parameter skips the matching initializer call; the page
			// then falls back to 1 when the query has no int "page" value.
			var order = Order ?? await OrderModelInitializer.InitOrderModel();

			// Find page number
			var page = NavigationManager.TryGetQueryParameter<int>("page", out var p) ? p : 1;

			//Initialise State
			await DataSource.Initialise(PageSize, page, filter, order);
		}

		// The flag stops a repeated call to the public InitialiseListState from attaching the
		// handler twice, and tells Dispose whether to detach it.
		if (!_propertyChangedSubscribed)
		{
			this.DataSource.PropertyChanged += HandlePropertyChanged;
			this._propertyChangedSubscribed = true;
		}
	}

	private Task PersistListState()
	{
		ApplicationState.PersistAsJson(StateName,
			DataSource.State);
		return Task.CompletedTask;
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Children receive the same injected DataSource both as the cascading Value and as the
		// argument passed to ChildContent.
		builder.OpenComponent<CascadingValue<PageableListDataSource<TListModel, TFilterModel>>>(0);
		builder.AddComponentParameter(1, "Value", DataSource);
		builder.AddComponentParameter(2, "ChildContent",
			(RenderFragment)(b => b.AddContent(3, ChildContent(DataSource))));
		builder.CloseComponent();
	}

	protected virtual Task OnBeforeInitialisation()
	{
		return Task.CompletedTask;
	}

	public virtual void Dispose()
	{
		_subscription.Dispose();
		if (_propertyChangedSubscribed)
		{
			DataSource.PropertyChanged -= HandlePropertyChanged;
		}
	}
}
