/*
 * Shows a sort dropdown for a cascaded orderable data source, using options from the injected
 * provider and preselecting the data source's first current order field. Choosing a different
 * option replaces all order fields with that single option and refreshes the data source with the
 * resulting order.
 */
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.UI.Components.Select;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class ListOrderSelect<TListModel> : ComponentBase
{
	[Inject] public required IListItemOrderOptionsProvider<TListModel> OrderOptionsProvider { protected get; init; }

	[CascadingParameter] private IOrderableDataSource DataSource { get; set; }

	private OrderInfoFieldModel? _selectedOrder;
	private List<OrderInfoFieldModel> _options;

	protected override void OnInitialized()
	{
		_options = OrderOptionsProvider.OrderFieldOptions();
		_selectedOrder = DataSource.Order?.Fields?.FirstOrDefault();
	}

	protected async Task SelectOrderOption(OrderInfoFieldModel option)
	{
		// Skips the refresh when the chosen option matches the current selection.
		if (option != _selectedOrder)
		{
			this._selectedOrder = option;

			// An existing order object is modified in place, so its other settings stay while its
			// field list is cleared; a null option leaves that list empty.
			var order = DataSource.Order ?? new OrderInfoModel();

			order.Fields = order.Fields ?? new List<OrderInfoFieldModel>();
			order.Fields?.Clear();

			if (option is not null)
				order.Fields?.Add(option);

			await DataSource.Refresh(order);
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "list-order-select");
		builder.AddAttribute(1, "torrivo-list-order-select");
		builder.OpenComponent<DropdownSelect<OrderInfoFieldModel>>(2);
		builder.AddComponentParameter(3, "Value", _selectedOrder);
		builder.AddComponentParameter(4, "ValueChanged",
			EventCallback.Factory.Create<OrderInfoFieldModel>(this, SelectOrderOption));
		builder.AddComponentParameter(5, "EmptyText", "Sort");
		builder.AddComponentParameter(6, "Options", _options);
		builder.AddAttribute(7, "ItemTemplate",
			(RenderFragment<OrderInfoFieldModel>)(context => b => b.AddContent(8, context.DisplayName)));
		builder.CloseComponent();
		builder.CloseElement();
	}
}
