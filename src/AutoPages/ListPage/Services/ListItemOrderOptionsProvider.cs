using System.ComponentModel;
using Torrivo.DependencyInjection;
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Services;

namespace Torrivo.Web.UI.AutoPages.ListPage.Services;

/// <summary>
/// Offers each property shown in a list item as an ascending and a descending order.
/// </summary>
public class ListItemOrderOptionsProvider<TListModel> : IListItemOrderOptionsProvider<TListModel>
{
	[Inject]
	public required IListItemPropertyProvider<TListModel> _listItemPropertyProvider { protected get; init; }

	public virtual List<OrderInfoFieldModel> OrderFieldOptions()
	{
		return _listItemPropertyProvider.ListItemProperties()
			.SelectMany(property => new[]
			{
				new OrderInfoFieldModel { FieldName = property.Name, Direction = ListSortDirection.Ascending, DisplayName = $"{property.GetDisplayString()} (A-Z)" },
				new OrderInfoFieldModel { FieldName = property.Name, Direction = ListSortDirection.Descending, DisplayName = $"{property.GetDisplayString()} (Z-A)" }
			})
			.ToList();
	}
}
