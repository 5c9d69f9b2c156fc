/*
 * Renders an address as read-only text: a display-for element typed address wraps one span that
 * joins Address1, Address2 and Suburb with single spaces.
 */
using Torrivo.Web.Shared.Models.Addresses;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

[Authorize]
public class DisplayForAddress : DisplayFor<AddressModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "display-for");
        builder.AddAttribute(1, "type", "address");
        builder.OpenElement(2, "span");
        // With a null Value every part renders empty, leaving only the two separator spaces.
        builder.AddContent(3, Value?.Address1);
        builder.AddContent(4, " ");
        builder.AddContent(5, Value?.Address2);
        builder.AddContent(6, " ");
        builder.AddContent(7, Value?.Suburb);
        builder.CloseElement();
        builder.CloseElement();
    }
}
