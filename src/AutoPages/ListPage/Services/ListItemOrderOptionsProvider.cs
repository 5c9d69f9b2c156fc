/*
 * Builds the order choices for a list from the properties that its list items show. Nullable types
 * are judged by their underlying type. Each property of an orderable type yields an ascending
 * "(A-Z)" and a descending "(Z-A)" option, in the order the property provider gives the
 * properties.
 */
using System.ComponentModel;
using Torrivo.DependencyInjection;
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Services;

namespace Torrivo.Web.UI.AutoPages.ListPage.Services;

/// <summary>
/// Offers each property shown in a list item whose type an order can compare as an ascending and a
/// descending order.
/// </summary>
public class ListItemOrderOptionsProvider<TListModel> : IListItemOrderOptionsProvider<TListModel>
{
	[Inject]
	public required IListItemPropertyProvider<TListModel> _listItemPropertyProvider { protected get; init; }

	public virtual List<OrderInfoFieldModel> OrderFieldOptions()
	{
		return _listItemPropertyProvider.ListItemProperties()
			.Where(property => IsOrderable(Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType))
			.SelectMany(property => new[]
			{
				new OrderInfoFieldModel { FieldName = property.Name, Direction = ListSortDirection.Ascending, DisplayName = $"{property.GetDisplayString()} (A-Z)" },
				new OrderInfoFieldModel { FieldName = property.Name, Direction = ListSortDirection.Descending, DisplayName = $"{property.GetDisplayString()} (Z-A)" }
			})
			.ToList();
	}

	/// <summary>
	/// Primitive types include bool and char as well as the numeric types. Other structs, classes
	/// and collections are left out, so no order is offered for them.
	/// </summary>
	private static bool IsOrderable(Type type)
		=> type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(Guid)
			|| type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(DateOnly);
}
