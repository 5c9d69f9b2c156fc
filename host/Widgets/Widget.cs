using System.ComponentModel.DataAnnotations;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Models.Avatars;
using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.RichText;
using Torrivo.Web.Shared.Models.Tags;
using Torrivo.Web.Shared.Models.Users;

namespace Torrivo.Web.UI.Host.Widgets;

/// <summary>
/// The example entity: one model serves as its stored record and its list, display, edit and
/// update models. Past Quantity, each property has a type that the form editors map to its own
/// editor (Colour, Icon and Address are configured in WidgetFormConfig).
/// </summary>
public class Widget : IEntityListModel, IEntityDisplayModel, IEntityEditRetrieveModel, IEntityUpdateModel
{
	public Guid Id { get; set; }

	[Required]
	public string Name { get; set; } = "";

	public string? Description { get; set; }

	[Range(0, 1000)]
	public int Quantity { get; set; }

	public DateTime Made { get; set; }

	public DateTime? Inspected { get; set; }

	public bool InStock { get; set; }

	public bool? Fragile { get; set; }

	public WidgetSize Size { get; set; }

	public List<WidgetSize> SizesOffered { get; set; } = new();

	public RangeModel<int> Temperature { get; set; } = new();

	public TagModel Tag { get; set; } = new();

	public string? Colour { get; set; }

	public string? Icon { get; set; }

	public ImageSummaryModel? Photo { get; set; }

	public DocumentSummaryModel? Manual { get; set; }

	public List<DocumentSummaryModel> Drawings { get; set; } = new();

	public HtmlFragmentModel Notes { get; set; } = new();

	public List<WidgetPart> Parts { get; set; } = new();

	public AvatarEditRetrieveModel Badge { get; set; } = new();

	public List<ApplicationRoleSummaryModel> Roles { get; set; } = new();

	public Supplier? Supplier { get; set; }

	public List<Supplier> Stockists { get; set; } = new();

	public AddressModel Address { get; set; } = new();
}

public enum WidgetSize
{
	Small,
	Medium,
	Large,
}

/// <summary>
/// An item of the widget's inline list.
/// </summary>
public class WidgetPart
{
	public string Name { get; set; } = "";

	public override string ToString() => Name;
}

/// <summary>
/// A firm that the entity pickers offer, from the stand-in server's Suppliers; a record, so a
/// re-fetched option equals the chosen one.
/// </summary>
public record Supplier : IEntitySummaryModel
{
	public Guid Id { get; set; }

	public string Name { get; set; } = "";
}
