// Stand-in for the maker's Torrivo.Web.Shared assembly: rich-text and tag models.
using Torrivo.Web.Shared.Models.Documents;

namespace Torrivo.Web.Shared.Models.RichText
{
	/// <summary>
	/// A piece of HTML and the documents it embeds.
	/// </summary>
	public class HtmlFragmentModel
	{
		public string Body { get; set; } = "";

		public List<DocumentSummaryModel> Attachments { get; set; } = new();
	}
}

namespace Torrivo.Web.Shared.Models.Tags
{
	public class TagModel
	{
		public string? Name { get; set; }

		public string? ColourWebCode { get; set; }
	}

	public class TagSummaryModel : NamedEntityModel
	{
		public string? ColourWebCode { get; set; }
	}
}
