/*
 * Renders a MenuItemModel as a "menu-item" element with root, expanded and class attributes and a
 * click handler. Inside, a link holds the icon, the name and an optional number. The children can
 * be rendered twice: inline under "expanded-items" when this item or a descendant is expanded, and
 * in a "hover-items" block, headed by the name, whenever the item has children.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Menus;

[Authorize]
public class MenuItem : MenuItemComponentBase<MenuItemModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "menu-item");
        // The bool renders as "True" or "False".
        builder.AddAttribute(1, "root", Root.ToString());
        // The handler sits on the wrapping element, so a click on the link also reaches it; the
        // base method toggles expansion.
        builder.AddAttribute<MouseEventArgs>(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick_MenuItem));
        // The same recursive check runs again below, so each render walks the subtree twice.
        builder.AddAttribute(3, "expanded", ParentMenu.ItemOrDescendantIsExpanded(MenuItem).ToString());
        builder.AddAttribute(4, "class", MenuItem.CssClass);
        builder.AddAttribute(5, "torrivo-menu-item");

        builder.OpenElement(6, "a");
        builder.AddAttribute(7, "href", MenuItem.Href);
        builder.AddAttribute(8, "class", "item-content");
        builder.AddAttribute(9, "torrivo-menu-item");

        builder.OpenElement(10, "i");
        // A null IconClass leaves just "menu-item-icon " with a trailing space.
        builder.AddAttribute(11, "class", "menu-item-icon " + MenuItem.IconClass);
        builder.AddAttribute(12, "torrivo-menu-item");
        builder.CloseElement();
        builder.AddMarkupContent(13, "\r\n        ");

        builder.OpenElement(14, "span");
        builder.AddAttribute(15, "class", "menu-item-name");
        builder.AddAttribute(16, "torrivo-menu-item");
        builder.AddContent(17, MenuItem.Name);
        builder.CloseElement();

        // Only null hides the number; 0 is still shown.
        if (MenuItem.Number is not null)
        {
            builder.OpenElement(18, "i");
            builder.AddAttribute(19, "class", "menu-item-number");
            builder.AddAttribute(20, "torrivo-menu-item");
            builder.AddContent(21, MenuItem.Number);
            builder.CloseElement();
        }
        builder.CloseElement();

        if (ParentMenu.ItemOrDescendantIsExpanded(MenuItem))
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "expanded-items");
            builder.AddAttribute(24, "torrivo-menu-item");
            builder.AddContent(25, _renderMenuItemChildren);
            builder.CloseElement();
        }

        // This block does not depend on expansion, so an expanded item renders its children in
        // both places.
        if (MenuItem.Children.Any())
        {
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "hover-items");
            builder.AddAttribute(28, "torrivo-menu-item");
            builder.OpenElement(29, "label");
            builder.AddAttribute(30, "torrivo-menu-item");
            builder.AddContent(31, MenuItem.Name);
            builder.CloseElement();
            builder.AddMarkupContent(32, "\r\n            ");
            builder.AddContent(33, _renderMenuItemChildren);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
