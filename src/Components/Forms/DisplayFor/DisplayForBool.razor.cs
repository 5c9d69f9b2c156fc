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

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "display-for");
        __builder.AddAttribute(1, "type", "bool");
        __builder.AddAttribute(2, "checked", Value);
        __builder.AddAttribute(3, "display", DisplayType.ToString().cssformat());
        __builder.AddAttribute(4, "torrivo-display-for-bool");

        __builder.OpenElement(5, "input");
        __builder.AddAttribute(6, "type", "checkbox");
        __builder.AddAttribute(7, "checked", Value);
        __builder.AddAttribute(8, "disabled", "disabled");
        __builder.AddAttribute(9, "torrivo-display-for-bool");
        __builder.CloseElement();

        __builder.CloseElement();
    }
}
