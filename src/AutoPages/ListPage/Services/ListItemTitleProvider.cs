/*
 * Builds a card title from the value of the item's "Name" property, or its first property when
 * there is none, with an empty string when neither exists or the value is null.
 */
using System.Reflection;
using Torrivo.Utilities;

namespace Torrivo.Web.UI.AutoPages.ListPage.Services;

public class ListItemTitleProvider<TListModel> : IListItemTitleProvider<TListModel>
{
	private static readonly PropertyInfo[] listModelProperties = typeof(TListModel).GetProperties();
	public Task<string> GetCardTitle(TListModel model)
	{
		// Property order comes from TypeHelper, so the fallback "first" property follows its
		// ordering.
		var properties = TypeHelper.Default.GetPropertiesForType(typeof(TListModel));

		var title = (properties.FirstOrDefault(p => p.Name == "Name")
			?? properties.FirstOrDefault())
			?.GetValue(model)?.ToString()
			?? "";
		
		return Task.FromResult(title);
	}
}
