using Torrivo.Web.Shared.Models.Documents;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

[Authorize]
public class DisplayForImage : DisplayFor<ImageSummaryModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "display-for");
        __builder.AddAttribute(1, "type", "image");
        __builder.AddAttribute(2, "torrivo-display-for-image");
        __builder.OpenComponent<Torrivo.Web.UI.Components.Documents.DocumentPreview>(3);
        __builder.AddComponentParameter(4, "DocumentSummary", Value?.DocumentSummary);
        __builder.AddComponentParameter(5, "ShowThumbnail", (bool?)true);
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
