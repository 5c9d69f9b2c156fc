/*
 * Renders the top-level menu and cascades itself as a CascadingValue, so the item components below
 * can reach the shared expand and collapse state. Inside a "main-menu" element it renders one
 * DynamicMenuItemComponent for each top-level item, each marked as Root.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Menus;

[Authorize]
public class MainMenu : MenuComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<MainMenu>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(childBuilder =>
        {
            childBuilder.OpenElement(3, "main-menu");
            // Clicks inside the menu do not bubble to handlers outside it.
            childBuilder.AddEventStopPropagationAttribute(4, "onclick", true);
            childBuilder.AddAttribute(5, "torrivo-main-menu");
            // MenuModel asks the provider on each access; here it is read once per render.
            foreach (IMenuItemModel menuItem in MenuModel.MenuItems)
            {
                childBuilder.OpenComponent<DynamicMenuItemComponent>(6);
                childBuilder.AddComponentParameter(7, "MenuItem", menuItem);
                childBuilder.AddComponentParameter(8, "Root", true);
                childBuilder.CloseComponent();
            }
            childBuilder.CloseElement();
        }));
        builder.CloseComponent();
    }
}
