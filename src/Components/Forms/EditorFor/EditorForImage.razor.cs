using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.UI.Components.Documents;
using Torrivo.Web.UI.Components.Forms.DisplayFor;
using Torrivo.Web.UI.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForImage : EditorFor<ImageSummaryModel>
{
    [Parameter]
    public int? MaxUploadSizeBytes { get; set; }

    /// <summary>File extensions to accept. Defaults to common types. <example>Example.[".png", ".jpg"]</example></summary>
    [Parameter]
    public List<string> AcceptedExtensions { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", "image");
        builder.AddAttribute(3, "torrivo-editor-for-image");

        // The check looks at DocumentSummary as well as Value, so a model with no document still
        // counts as empty and shows the uploader.
        if (Value?.DocumentSummary == null)
        {
            Func<IBrowserFile, bool> filter = FileUploadFilter;

            builder.OpenComponent<FileUpload>(4);
            builder.AddComponentParameter(5, "OnAfterUpload", EventCallback.Factory.Create<List<DocumentSummaryModel>>(this, OnAfterUpload));
            builder.AddComponentParameter(6, "Limit", 1);
            builder.AddComponentParameter(7, "Disabled", Disabled);
            builder.AddComponentParameter(8, "Filter", filter);
            builder.AddComponentParameter(9, "MaxUploadSizeBytes", MaxUploadSizeBytes);
            builder.AddComponentParameter(10, "Accept", "image/*");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<DisplayFor<ImageSummaryModel>>(11);
            builder.AddComponentParameter(12, "Value", Value);
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\r\n\t\t");

            builder.OpenElement(14, "button");
            builder.AddAttribute(15, "class", "inline remove");
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
            builder.AddAttribute(17, "torrivo-editor-for-image");
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private bool FileUploadFilter(IBrowserFile file)
        => (AcceptedExtensions ?? ImageFileExtensions.CommonTypes).Any(e => file.Name.EndsWith(e, StringComparison.OrdinalIgnoreCase));

    private async Task OnAfterUpload(List<DocumentSummaryModel> documents)
    {
        // A fresh model is built on each upload; if the list is empty, its DocumentSummary stays
        // null and the uploader is shown again.
        Value = new ImageSummaryModel();
        var document = documents.FirstOrDefault();
        Value.DocumentSummary = document;

        await HandleValueChanged(Value);
    }

    private async Task Clear()
    {
        Value = null;
        await HandleValueChanged(Value);
    }
}
