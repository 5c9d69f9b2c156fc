/*
 * Shows a boolean as a disabled checkbox inside a display-for wrapper. The wrapper also carries
 * the value and the chosen display type as attributes.
 */
using Torrivo.DependencyInjection;
using Torrivo.Json;
using Torrivo.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

[Authorize]
public class DisplayForBool : DisplayFor<bool>
{
    [Parameter]
    public BoolFieldDisplayType DisplayType { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "display-for");
        builder.AddAttribute(1, "type", "bool");
        // Blazor emits a bool attribute only when it is true, so checked appears on the wrapper
        // exactly when Value is true, the same as on the inner checkbox.
        builder.AddAttribute(2, "checked", Value);
        builder.AddAttribute(3, "display", DisplayType.ToString().cssformat());
        builder.AddAttribute(4, "torrivo-display-for-bool");

        builder.OpenElement(5, "input");
        builder.AddAttribute(6, "type", "checkbox");
        builder.AddAttribute(7, "checked", Value);
        // Disabled stops the checkbox from being toggled, because this component only displays.
        builder.AddAttribute(8, "disabled", "disabled");
        builder.AddAttribute(9, "torrivo-display-for-bool");
        builder.CloseElement();

        builder.CloseElement();
    }
}
