/*
 * Sortable column header for a list grid. On initialization it looks up the ascending and
 * descending order options whose field name matches Property, and the column counts as orderable
 * only when both exist. Clicking an orderable header replaces the cascaded data source's ordering
 * with a single field for this column, flips the direction and refreshes the source. isLoading
 * ignores further clicks while that refresh runs. The Is* helpers read the source's first order
 * field to show the current state.
 */
using System.ComponentModel;
using Torrivo.Utilities;
using Torrivo.Web.Shared.Exceptions;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using PropertyInfo = System.Reflection.PropertyInfo;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public partial class ListItemsGridHeaderProperty<TListModel>
{
	#region Dependencies

	[Inject] public required IListItemOrderOptionsProvider<TListModel> OrderOptionsProvider { protected get; set; }

	[Parameter][EditorRequired] public PropertyInfo Property { get; set; } = default!;

	[CascadingParameter] private IOrderableDataSource? DataSource { get; set; }

	#endregion
	
	#region Component state

	protected bool isLoading = false;
	protected bool isOrderableColumn = false;
	protected OrderInfoFieldModel? ascendingOrderField;
	protected OrderInfoFieldModel? descendingOrderField;

	#endregion
	
	protected override void OnInitialized()
	{
		ascendingOrderField 
			= OrderOptionsProvider
			.OrderFieldOptions()
			.FirstOrDefault(o => o.FieldName is { } name
			                     && name == Property.Name 
			                     && o.Direction == ListSortDirection.Ascending);
		
		descendingOrderField 
			= OrderOptionsProvider
			.OrderFieldOptions()
			.FirstOrDefault(o => o.FieldName is { } name 
			                     && name == Property.Name 
			                     && o.Direction == ListSortDirection.Descending);
		
		isOrderableColumn = ascendingOrderField is not null && descendingOrderField is not null;
	}
	
	protected virtual async Task OnClick_Property()
	{
		if (isOrderableColumn && !isLoading)
		{
			isLoading = true;
			try
			{
				await ToggleOrderColumn();
			}
			finally
			{
				isLoading = false;
			}
		}
	}
	
	protected virtual async Task ToggleOrderColumn()
	{
		var order = DataSource?.Order ?? new OrderInfoModel();
		order.Fields = order.Fields ?? new List<OrderInfoFieldModel>();
		
		// For example, if this column is currently ascending, previousDirection is Ascending and
		// the new order is descending. If it is descending, or another column or no column is
		// active, the Descending default produces ascending.
		var previousDirection = IsActiveOrder()
			? CurrentlyActiveOrder!.Direction
			: ListSortDirection.Descending;
		
		// Clearing drops every other column's field, so only one sort field is ever sent to
		// Refresh.
		order.Fields.Clear();
		
		if (previousDirection is ListSortDirection.Ascending)
		{
			order.Fields.Add(descendingOrderField!);
		}
		else
		{
			order.Fields.Add(ascendingOrderField!);
		}

		await DataSource!.Refresh(order);
	}

	protected virtual bool IsActiveOrder() => CurrentlyActiveOrder?.FieldName == Property.Name;
	protected virtual bool IsAscending() => IsActiveOrder() && CurrentlyActiveOrder?.Direction is ListSortDirection.Ascending;
	protected virtual bool IsDescending() => IsActiveOrder() && CurrentlyActiveOrder?.Direction is ListSortDirection.Descending;

	protected virtual OrderInfoFieldModel? CurrentlyActiveOrder => DataSource?.Order?.Fields?.FirstOrDefault();
}
