/*
 * Connects an HtmlFragmentModel to an HTML editor reached through IHtmlEditorWrapper. The
 * component renders an empty div and captures its reference. After each render it creates or
 * updates the editor whenever Value is a different instance from the last one sent. Content edits
 * come back through the wrapper's ContentChanged event, which writes into the same Value instance
 * and raises ValueChanged; upload status is forwarded through UploadingAttachment.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Torrivo.Web.Shared.Models.RichText;
using Torrivo.Web.UI.Services.HtmlEditor;
using Microsoft.AspNetCore.Components.Forms;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForHtmlFragment : EditorFor<HtmlFragmentModel>, IDisposable
{
    /// <summary>
    /// Compared by reference only; ContentChanged mutates Value in place, so echoed edits do not
    /// re-push content to the editor.
    /// </summary>
    protected HtmlFragmentModel _previousFragment = default!; // used as a tracker for external changes

    
    [Parameter] public EventCallback<bool> UploadingAttachment { get; set; }

    /// <summary>
    /// Gets/sets options or which tools to enable on the HTML Editor
    /// </summary>
    [Parameter] public HtmlEditorOptions Options { get; set; }


    [Inject] public required IHtmlEditorWrapper HtmlEditorWrapper { protected get; init; } = default!;

    /// <summary>
    /// The handlers attached here are removed in Dispose.
    /// </summary>
    protected override void OnInitialized()
    {
        if (HtmlEditorWrapper == null)
        {
            throw new Exception($"EditorForHtmlFragment was unable to obtain a {nameof(IHtmlEditorWrapper)} implementation.");
        }

        HtmlEditorWrapper.ContentChanged += ContentChanged;
        HtmlEditorWrapper.UploadingAttachment += OnUploadingAttachment;
    }

    protected override void OnParametersSet()
    {
        // Replacing null with a new model also gives a new reference, so the next
        // OnAfterRenderAsync pushes it to the editor.
        if (Value is null)
        {
            Value = new HtmlFragmentModel();
        }
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", "html-fragment");
        builder.AddAttribute(3, "torrivo-editor-for-html-fragment");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "torrivo-editor-for-html-fragment");
        // The reference is assigned during render, so _editor is set before OnAfterRenderAsync
        // uses it.
        builder.AddElementReferenceCapture(6, element => _editor = element);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// When the component has been rendered, this method is responsible for updating state based on what was received
    /// </summary>
    /// <returns>Async task</returns>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // On first render _previousFragment is still null and Value is a model, so the editor is
        // created.
        if (!ReferenceEquals(_previousFragment, Value))
        {
            _previousFragment = Value; // Update
            await HtmlEditorWrapper.CreateOrUpdateEditor(_editor, Value.Body, Value.Attachments, Options);
            // Triggers another render; by then the references match, so this branch does not loop.
            StateHasChanged();
        }
    }

    /// <summary>
    /// Body and Attachments are written onto the existing Value instance before notifying the
    /// parent.
    /// </summary>
    private async void ContentChanged(object? sender, HtmlEditorEventArgs e)
    {
        Value.Body = e.Html;
        Value.Attachments = e.Attachments;
        await ValueChanged.InvokeAsync(Value); 
    }

    private void OnUploadingAttachment(object? sender, bool value)
    {
        UploadingAttachment.InvokeAsync(value);
    }

    public void Dispose()
    {
        if (HtmlEditorWrapper is not null)
        {
            HtmlEditorWrapper.ContentChanged -= ContentChanged;
            HtmlEditorWrapper.UploadingAttachment -= OnUploadingAttachment;
        }
    }

    protected ElementReference _editor = default!;
}
