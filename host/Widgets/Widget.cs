using System.ComponentModel.DataAnnotations;
using Torrivo.Web.Shared.Models;

namespace Torrivo.Web.UI.Host.Widgets;

/// <summary>
/// The example entity: one model serves as its stored record and its list, display, edit and
/// update models.
/// </summary>
public class Widget : IEntityListModel, IEntityDisplayModel, IEntityEditRetrieveModel, IEntityUpdateModel
{
	public Guid Id { get; set; }

	[Required]
	public string Name { get; set; } = "";

	public string? Description { get; set; }

	public int Quantity { get; set; }
}
