using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.UI.Components.Documents;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Canvas
{
    [Authorize]
    public partial class TorrivoCanvasUploader
    {
        [Inject] public required ByteUploadClient ByteUploadClient { protected get; init; }
        /// <summary>
        /// Set from the enclosing TorrivoCanvas; OnInitialized throws if it is absent.
        /// </summary>
        [CascadingParameter] TorrivoCanvas parentCanvas { get; set; }

        /// <summary>
        /// Note you may want to bubble up this event manually if, for example, you've nested 'TorrivoCanvasUploader' in your own component.
        /// </summary>
        [Parameter] public EventCallback<DocumentSummaryModel> OnAfterUpload { get; set; }


        protected override void OnInitialized()
        {
            if (parentCanvas == null)
                throw new Exception($"'{nameof(TorrivoCanvasUploader)}' must be provided a cascading '{nameof(TorrivoCanvas)}'. " +
                                    $"Tip: Nest '{nameof(TorrivoCanvasUploader)}' component within '{nameof(TorrivoCanvas)}'.");
        }

        protected virtual async Task OnClick_Upload()
        {
            // The canvas export is sent as PNG, so getCanvasBase64 must return PNG data without a
            // data-URL prefix.
            byte[] canvasBytes = await parentCanvas.GetCanvasImageBytes();
            var documentSummary = await ByteUploadClient.UploadBytes(canvasBytes, mediaType: "image/png", filename: "canvas-image.png");

            await OnAfterUpload.InvokeAsync(documentSummary);
        }
    }
}
