using Torrivo.Web.Shared.Models.Addresses;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

[Authorize]
public class DisplayForAddress : DisplayFor<AddressModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "display-for");
        __builder.AddAttribute(1, "type", "address");
        __builder.OpenElement(2, "span");
        __builder.AddContent(3, Value?.Address1);
        __builder.AddContent(4, " ");
        __builder.AddContent(5, Value?.Address2);
        __builder.AddContent(6, " ");
        __builder.AddContent(7, Value?.Suburb);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
