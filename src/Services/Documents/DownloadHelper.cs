/*
 * Fetches document content from the API and passes it to a browser JavaScript module to download
 * it, open it in a new tab, or show it as an image. GetDocumentData reads the document's content
 * URL through the API client and maps the response into a DocumentDataModel whose stream the other
 * methods consume. Each JavaScript-facing method first calls EnsureModule, which imports the
 * module once and reuses the cached reference for later calls.
 */
using Torrivo.Networking.HttpClients;
using Torrivo.Web.Shared.Mapping;
using Torrivo.Web.Shared.Models.Documents;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Net.Http;
using InjectAttribute = Torrivo.DependencyInjection.InjectAttribute;

namespace Torrivo.Web.UI.Services.Documents {
    public class DownloadHelper : IDownloadHelper {

        #region Fields
        /// <summary>
        /// Cached module reference. It is null until EnsureModule first runs and is then kept for
        /// this helper's lifetime.
        /// </summary>
        IJSObjectReference? _downloadModuleRef;

        #endregion

        [Inject]
        public required NavigationManager _navMgr { protected get; init; }

        [Inject]
        public required IJSRuntime _jsRuntime { protected get; init; }

        [Inject]
        public required ApiHttpClient _apiClient { protected get; init; }

        [Inject]
        public required HttpResponseMessageToDocumentDataMapper _reponseToDocumentMapper { protected get; init; }

        public async Task<DocumentDataModel> GetDocumentData(DocumentSummaryModel documentSummary) {
            HttpResponseMessage result = await _apiClient.Client.GetAsync(documentSummary.ContentUrl);
            // Throws for a non-success status, so the mapper only receives successful responses.
            result.EnsureSuccessStatusCode();
            return await _reponseToDocumentMapper.Map(result);
        }

        #region Private methods (Begin)

        private async Task EnsureModule() {
            if (_downloadModuleRef == null) {
                string modulePath = "./Torrivo/js/torrivo-downloads.js";
                _downloadModuleRef = await _jsRuntime.InvokeAsync<IJSObjectReference>("import", modulePath);
                if (_downloadModuleRef == null) {
                    throw new Exception("could not start torrivo-downloads.js");
                }
            }


        }

        #endregion Private methods (End)

        public async Task TriggerDownload(DocumentDataModel document) {
            await EnsureModule();
            if (document.ContentStream != null) {
                using DotNetStreamReference streamRef = new(document.ContentStream);
                // Images and PDFs get the _blank target and other types get _self. For example,
                // application/pdf gives _blank and application/zip gives _self. The check is a
                // case-sensitive substring match.
                string target = document.MimeType.Contains("image") || document.MimeType.Contains("pdf") ? "_blank" : "_self";
                await _downloadModuleRef.InvokeVoidAsync("downloadFileFromStream", document.FileName, target, streamRef, document.MimeType);
            }
            else if (document.DirectDownloadUrl != null) {
                throw new NotImplementedException();
            }
        }

        public async Task OpenDocumentInNewTab(DocumentDataModel document) {
            await EnsureModule();
            if (document.ContentStream != null) {
                // Only image, PDF and text types are opened; for any other type with a stream the
                // method returns without doing anything.
                if (document.MimeType.Contains("image") || document.MimeType.Contains("pdf") || document.MimeType.Contains("text")) {
                    using DotNetStreamReference streamRef = new(document.ContentStream);
                    await _downloadModuleRef.InvokeVoidAsync("openFileInNewTab", document.FileName, streamRef, document.MimeType);
                }
            }
            else if (document.DirectDownloadUrl != null) {
                throw new NotImplementedException();
            }
        }

        public async Task SetImageURlFromStream(DocumentDataModel document, ElementReference elementRef, String contentUrl) {
            await EnsureModule();

            // Disposed in the finally block, so the stream reference is released even if the
            // script call throws.
            DotNetStreamReference streamRef = new(document.ContentStream);
            try {
                await _downloadModuleRef.InvokeVoidAsync("setImageFromStream", elementRef, streamRef, document.MimeType, contentUrl);
            }
            finally {
                streamRef?.Dispose();
            }
        }
    }
}
