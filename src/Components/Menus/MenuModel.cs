/*
 * Holds the top-level menu items; MainMenu renders one entry for each, in list order.
 */
namespace Torrivo.Web.UI.Components.Menus;

public class MenuModel
{
    public List<IMenuItemModel> MenuItems { get; set; } = new();
}
