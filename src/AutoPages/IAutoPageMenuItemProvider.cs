/*
 * Declares a source of menu entries for the automatically generated pages.
 */
using Torrivo.Web.UI.Components.Menus;

namespace Torrivo.Web.UI.AutoPages;

public interface IAutoPageMenuItemProvider
{

    List<MenuItemModel> GetAutoPageMenuItems();

}
