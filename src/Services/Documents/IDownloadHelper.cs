using Torrivo.Web.Shared.Models.Documents;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Services.Documents
{
    /// <summary>
    /// Contract for getting stored documents from the backend into the browser: loading their data,
    /// downloading them, opening images in a tab and filling image elements from a stream.
    /// </summary>
    public interface IDownloadHelper
    {
        /// <summary>
        /// Loads the full document data for a summary, which the other members take as input.
        /// </summary>
        Task<DocumentDataModel> GetDocumentData(DocumentSummaryModel documentSummary);

        /// <summary>Triggers a download in the browser for a certain document.
        /// Uses the document's <see cref="DocumentDataModel.ContentUrl"/> to download the document in the background
        /// (or <see cref="DocumentDataModel.ThumbnailUrl"/> if that one is available). Afterwards, the blob is streamed
        /// to the client and downloaded in the browser.
        /// <para/>
        /// Also refer to <see cref="GetDocumentData(DocumentSummaryModel)"/>
        /// </summary>
        Task TriggerDownload(DocumentDataModel document);

        /// <summary>Opens the document in the browser. So far this works only for images (looking at
        /// <see cref="DocumentDataModel.AssetType"/>) and when the <see cref="DocumentDataModel.ThumbnailUrl"/> is not null.
        /// It needs the ThumbnailUrl, because opening the document in a tab is essentially like browsing to the document.
        /// The backend should have authentication, so a simple URL with an authentication token does NOT work.
        /// This means the thumbnail must be an API call to get a stream of the thumbnail, like on Sales.
        /// This also means that this will only work on model's where there is an API implementation that outputs the
        /// thumbnail data stream.
        /// </summary>
        Task OpenDocumentInNewTab(DocumentDataModel document);

        /// <summary>
        /// Sets the image source on the referenced element from a streamed download of the given
        /// URL, since the backend requires authentication and a plain URL cannot be used.
        /// </summary>
        Task SetImageURlFromStream(DocumentDataModel document, ElementReference elementRef, string contentUrl);
    }
}
