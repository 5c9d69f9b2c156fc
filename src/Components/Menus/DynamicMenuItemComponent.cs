/*
 * Chooses an item renderer from the runtime type of MenuItem. It closes MenuItemComponentBase<>
 * over that type and renders it through DynamicComponent, passing MenuItem and Root. The type and
 * the parameters are rebuilt on every render; for example, a MenuItemModel instance gives
 * MenuItemComponentBase<MenuItemModel>.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Menus;

[Authorize]
public class DynamicMenuItemComponent : ComponentBase
{
    [Parameter, EditorRequired]
    public IMenuItemModel MenuItem { get; set; } = default!;
    [Parameter]
    public bool Root { get; set; } = false;

    private Type _menuItemComponentType => typeof(MenuItemComponentBase<>).MakeGenericType(MenuItem.GetType());
    private Dictionary<string, object?> _menuItemComponentParameters => new()
    {
        ["MenuItem"] = MenuItem,
        ["Root"] = Root,
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DynamicComponent>(0);
        builder.AddComponentParameter(1, "Type", _menuItemComponentType);
        builder.AddComponentParameter(2, "Parameters", _menuItemComponentParameters);
        builder.CloseComponent();
    }
}
