// Stand-in for the maker's Torrivo.Web.Shared assembly: entity model contracts and the list item
// wrapper that the data sources hold.
namespace Torrivo.Web.Shared.Models;

/// <summary>
/// Any model that stands for one stored entity.
/// </summary>
public interface IEntityModel
{
	Guid Id { get; }
}

/// <summary>
/// A row of an entity list page.
/// </summary>
public interface IEntityListModel : IEntityModel
{
}

/// <summary>
/// The model shown on an entity display page.
/// </summary>
public interface IEntityDisplayModel : IEntityModel
{
}

/// <summary>
/// The model an insert or update page edits.
/// </summary>
public interface IEntityEditRetrieveModel : IEntityModel
{
}

/// <summary>
/// The model sent to the insert and update services; a marker only.
/// </summary>
public interface IEntityUpdateModel
{
}

/// <summary>
/// A short, named form of an entity, as offered by pickers.
/// </summary>
public interface IEntitySummaryModel : IEntityModel
{
	string Name { get; }
}

/// <summary>
/// Base for models that carry a display name.
/// </summary>
public class NamedEntityModel
{
	public string Name { get; set; } = "";
}

/// <summary>
/// One loaded list row together with whether it still matches the list's filter.
/// </summary>
public class EntityListItem<TModel>
{
	public EntityListItem(TModel model, bool matchesFilter)
	{
		Model = model;
		MatchesFilter = matchesFilter;
	}

	public TModel Model { get; set; }

	public bool MatchesFilter { get; set; }
}
