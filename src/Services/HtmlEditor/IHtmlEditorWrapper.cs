/*
 * Declares an HTML editor bound to a rendered element that raises events for content changes, blur
 * and attachment uploads, and is released through asynchronous disposal.
 */
using Torrivo.Web.Shared.Models.Documents;
using Microsoft.AspNetCore.Components;
using System.Text.Json;

namespace Torrivo.Web.UI.Services.HtmlEditor
{
    public interface IHtmlEditorWrapper : IAsyncDisposable
    {
        string DisplayClass { get; }

        Task CreateOrUpdateEditor(ElementReference element, string content, List<DocumentSummaryModel> attachments, HtmlEditorOptions options);

        event EventHandler<HtmlEditorEventArgs> ContentChanged;

        event EventHandler<HtmlEditorEventArgs> Blur;

        event EventHandler<bool> UploadingAttachment;
    }
}
