/*
 * Menu item contracts: every item has a name, link items add an Href, and parent items add
 * children.
 */
namespace Torrivo.Web.UI.Components.Menus;

public interface IHrefMenuItemModel : IMenuItemModel
{
    string Href { get; set; }
}

public interface IMenuItemModel
{
    string Name { get; set; }
}

public interface IParentMenuItemModel : IMenuItemModel
{
    List<IMenuItemModel> Children { get; set; }
}
