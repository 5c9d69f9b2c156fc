/*
 * Lets the user pick an icon from the palette supplied by IIconPaletteProvider and stores the
 * icon's full CSS class string as Value. The palette loads once in OnInitializedAsync, with a
 * LoadingSpinner until it arrives. Each icon element gets its class name so the glyph itself is
 * drawn. An icon is marked selected when its class name equals Value, and a click sets Value and
 * notifies the parent.
 */
using Torrivo.Common.Avatars;
using Torrivo.DependencyInjection;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Forms.EditorFor.ThemePalette;

[Authorize]
[ExplicitOnly]
public class EditorForIcon : EditorFor<string>
{
    /// <summary>
    /// Null until the provider returns. If the provider is DefaultIconPaletteProvider, a failed
    /// load gives an empty list, so the palette renders empty instead of showing the spinner.
    /// </summary>
    protected List<IconPaletteModel> themePalette;

    [Microsoft.AspNetCore.Components.Inject]
    private IIconPaletteProvider _themePaletteProvider { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "icon-palette");
        builder.AddAttribute(1, "torrivo-editor-for-icon");
        if(themePalette == null)
        {
            builder.OpenComponent<LoadingSpinner>(2);
            builder.CloseComponent();
        }
        else
        {
            foreach (var icon in themePalette)
            {
                var thisIcon = icon;
                // Matching uses the whole class string, so the solid and regular entries of one
                // icon are separate choices and only the exact pair held in Value is highlighted.
                var isSelected = thisIcon.ClassName == Value;
                builder.OpenElement(3, "icon");
                // The class attribute is what draws the glyph; the title gives the icon name on
                // hover.
                builder.AddAttribute(4, "class", thisIcon.ClassName);
                builder.AddAttribute(5, "selected", isSelected);
                builder.AddAttribute(6, "title", icon.Name);
                builder.AddAttribute(7, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectIcon(thisIcon)));
                builder.AddAttribute(8, "torrivo-editor-for-icon");
                builder.CloseElement();
            }
        }
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        themePalette = await _themePaletteProvider.GetIconPalette();
    }

    protected async Task SelectIcon(IconPaletteModel icon)
    {
        // Value holds the class string, such as fa-solid fa-house, not the icon's name.
        Value = icon.ClassName;
        await HandleValueChanged(Value);
    }
}
