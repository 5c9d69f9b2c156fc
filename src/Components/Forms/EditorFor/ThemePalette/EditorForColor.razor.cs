/*
 * Lets the user pick a color from the palette supplied by IColorPaletteProvider and stores the
 * chosen swatch's WebCode string as Value. The palette loads once in OnInitializedAsync, and a
 * LoadingSpinner shows until it arrives, after which Blazor re-renders. Each swatch is drawn with
 * its own code as background and marked selected when that code equals Value. Clicking a swatch
 * sets Value and notifies the parent.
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
public class EditorForColor : EditorFor<string>
{
    /// <summary>
    /// Null means not yet loaded; an empty list renders an empty palette with no spinner.
    /// </summary>
    protected List<ColorPaletteModel> themePalette;

    [Microsoft.AspNetCore.Components.Inject]
    private IColorPaletteProvider _colorPaletteProvider { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "theme-palette");
        builder.AddAttribute(1, "torrivo-editor-for-color");
        if (themePalette == null)
        {
            builder.OpenComponent<LoadingSpinner>(2);
            builder.CloseComponent();
        }
        else
        {
            foreach (var themeSwatch in themePalette)
            {
                // The click handler captures this local reference to the swatch.
                var thisColor = themeSwatch;
                // Exact, case-sensitive string comparison, so codes differing only in letter case
                // count as different.
                var isSelected = thisColor.WebCode == Value;
                builder.OpenElement(3, "swatch");
                builder.AddAttribute(4, "style", "background: " + themeSwatch.WebCode + ";");
                builder.AddAttribute(5, "title", themeSwatch.Name);
                // Blazor writes selected only when isSelected is true.
                builder.AddAttribute(6, "selected", isSelected);
                builder.AddAttribute(7, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectColor(thisColor)));
                builder.AddAttribute(8, "torrivo-editor-for-color");
                builder.CloseElement();
            }
        }
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        themePalette = await _colorPaletteProvider.GetColorPalette();
    }

    protected async Task SelectColor(ColorPaletteModel color)
    {
        // Value holds the swatch's WebCode, not the swatch object.
        Value = color.WebCode;
        await HandleValueChanged(Value);
    }
}
