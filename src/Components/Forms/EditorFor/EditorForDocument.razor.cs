/*
 * Edits a single document reference. While no document is set, it shows an upload control limited
 * to one file; once one is set, it shows the document read-only with a remove button. Uploading
 * assigns the first uploaded document and raises ValueChanged directly. Removing sets the value
 * back to null and passes it to HandleValueChanged, so the next render shows the uploader again.
 */
using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.UI.Components.Documents;
using Torrivo.Web.UI.Components.Forms.DisplayFor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForDocument : EditorFor<DocumentSummaryModel>
{
    [Parameter]
    public string Accept { get; set; }

    [Parameter]
    public int? MaxUploadSizeBytes { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", "document");
        builder.AddAttribute(3, "torrivo-editor-for-document");

        // A null Value is the only state that shows the uploader; any set document goes to the
        // display branch, whatever its fields hold.
        if (Value == null)
        {
            builder.OpenComponent<FileUpload>(4);
            builder.AddComponentParameter(5, "OnAfterUpload", EventCallback.Factory.Create<List<DocumentSummaryModel>>(this, OnAfterUpload));
            builder.AddComponentParameter(6, "Limit", 1);
            builder.AddComponentParameter(7, "MaxUploadSizeBytes", MaxUploadSizeBytes);
            builder.AddComponentParameter(8, "Accept", Accept);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<DisplayFor<DocumentSummaryModel>>(9);
            builder.AddComponentParameter(10, "Value", Value);
            builder.CloseComponent();
            builder.AddMarkupContent(11, "\r\n\t\t");

            builder.OpenElement(12, "button");
            builder.AddAttribute(13, "class", "inline remove");
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
            builder.AddAttribute(15, "torrivo-editor-for-document");
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    protected virtual async Task OnAfterUpload(List<DocumentSummaryModel> documents)
    {
        // FirstOrDefault yields null for an empty list, which leaves the editor in its upload
        // state.
        Value = documents.FirstOrDefault();
        await ValueChanged.InvokeAsync(Value);
    }

    protected virtual async Task Clear()
    {
        Value = null;
        await HandleValueChanged(Value);
    }
}
