/*
 * Adds a footer to the address lookup select that offers manual entry. Its button sets
 * `IsExpanded` on the `AddressLookup` that cascades itself down, which hides the search and shows
 * the manual editor.
 */
using Torrivo.Web.UI.Components.Forms.EntitySelect;
using Torrivo.Web.UI.Services.Addresses;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Addresses;

[Authorize]
public class ExternalAddressLookupSelectFooter : SelectForFooter<AddressLookupModel>
{
    [CascadingParameter]
    public AddressLookup? ParentComponent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "address-footer");
        builder.AddMarkupContent(1, "<label>Cannot find the address you are looking for?</label>");
        builder.OpenElement(2, "button");
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.AddAddressManually));
        builder.AddContent(4, "Add address manually");
        builder.CloseElement();
        builder.CloseElement();
    }

    public void AddAddressManually()
    {
        // Assumes this footer is rendered inside an `AddressLookup`; that property's setter
        // triggers the parent's re-render.
        this.ParentComponent!.IsExpanded = true;
    }
}
