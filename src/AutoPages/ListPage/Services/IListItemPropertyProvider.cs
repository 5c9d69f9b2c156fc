/*
 * Declares the reflected properties shown for each list item, with their count.
 */
using System.Reflection;

namespace Torrivo.Web.UI.AutoPages.ListPage.Services;

public interface IListItemPropertyProvider<TListModel>
{
    List<PropertyInfo> ListItemProperties();
    
    int ListItemPropertyCount { get; }
}
