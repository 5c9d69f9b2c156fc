/*
 * Supplies the list's column properties by delegating to the injected display provider;
 * ListItemPropertyCount calls ListItemProperties each time, so an override changes both.
 */
using System.Reflection;
using Torrivo.DependencyInjection;
using Torrivo.Web.UI.Components.Forms;

namespace Torrivo.Web.UI.AutoPages.ListPage.Services;

public class ListItemPropertyProvider<TListModel>
	: IListItemPropertyProvider<TListModel>
{
	[Inject]
	public ModelPropertyDisplayProvider<TListModel> _modelPropertyDisplayProvider { get; init; }
	
	public int ListItemPropertyCount => ListItemProperties().Count;

	public virtual List<PropertyInfo> ListItemProperties()
	{
		return _modelPropertyDisplayProvider.GetDisplayProperties();
	}
}
