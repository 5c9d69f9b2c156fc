/*
 * Generic base for menu item renderers. It receives the parent menu as a cascading parameter,
 * along with the item and the Root flag. Its own BuildRenderTree renders a red notice naming
 * TMenuItem. Subclasses override it and reuse RenderMenuItemChildren and OnClick_MenuItem.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Menus;

[Authorize]
public class MenuItemComponentBase<TMenuItem> : ComponentBase where TMenuItem : IMenuItemModel
{
    [CascadingParameter, EditorRequired]
    protected MenuComponentBase ParentMenu { get; set; } = default!;
    [Parameter, EditorRequired]
    public TMenuItem MenuItem { get; set; } = default!;
    [Parameter]
    public bool Root { get; set; } = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "style", "color:red;");
        builder.AddContent(2, $"{nameof(MenuItemComponentBase<TMenuItem>)} implementation could not be found for {typeof(TMenuItem)}.");
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps the method as a RenderFragment so subclasses can pass it to AddContent.
    /// </summary>
    protected RenderFragment _renderMenuItemChildren => RenderMenuItemChildren;

    protected virtual void RenderMenuItemChildren(RenderTreeBuilder builder)
    {
        // Items that are not IParentMenuItemModel render no children, and neither do null or empty
        // Children lists.
        if (MenuItem is IParentMenuItemModel parentItemModel)
        {
            if (parentItemModel?.Children?.Any() ?? false)
            {
                builder.OpenElement(3, "menu-item-children");
                // Stops a click on a child from bubbling up to this item's handler, so clicking a
                // child does not also toggle its parent.
                builder.AddEventStopPropagationAttribute(4, "onclick", true);
                foreach (IMenuItemModel childItemModel in parentItemModel.Children)
                {
                    // Root is not passed, so child renderers get the default of false.
                    builder.OpenComponent<DynamicMenuItemComponent>(5);
                    builder.AddComponentParameter(6, "MenuItem", childItemModel);
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }
        }

    }

    protected virtual Task OnClick_MenuItem()
    {
        if (MenuItem is IParentMenuItemModel parentItemModel)
        {
            // Only a root item collapses on a second click; for example, clicking an open root A
            // closes it, while clicking an open nested B calls ExpandMenuItem(B) again and B stays
            // open.
            if (ParentMenu.ItemOrDescendantIsExpanded(parentItemModel) && Root)
            {
                ParentMenu.CloseExpandedItem();
            }
            else
            {
                ParentMenu.ExpandMenuItem(parentItemModel);
            }
        }
        return Task.CompletedTask;
    }
}
