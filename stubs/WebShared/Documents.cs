// Stand-in for the maker's Torrivo.Web.Shared assembly: document and image models.
namespace Torrivo.Web.Shared.Models.Documents;

/// <summary>
/// A stored document as lists and editors refer to it.
/// </summary>
public class DocumentSummaryModel
{
	/// <summary>
	/// Where the content is fetched from; may also be a base64 data URL.
	/// </summary>
	public string ContentUrl { get; set; } = "";
}

/// <summary>
/// A document's downloaded content.
/// </summary>
public class DocumentDataModel
{
	public Stream? ContentStream { get; set; }

	public string MimeType { get; set; } = "";

	public string FileName { get; set; } = "";

	public string? DirectDownloadUrl { get; set; }
}

/// <summary>
/// An image, held as the document that stores it.
/// </summary>
public class ImageSummaryModel
{
	public DocumentSummaryModel? DocumentSummary { get; set; }
}
