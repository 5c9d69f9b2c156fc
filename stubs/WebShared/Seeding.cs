// Stand-in for the maker's Torrivo.Web.Shared assembly: the seeders a user can apply.
namespace Torrivo.Web.Shared.Models.Seeding;

/// <summary>
/// A row of the seeder list; the name identifies the seeder to run.
/// </summary>
public class AvailableSeedModel : IEntityListModel
{
	public Guid Id { get; set; }

	public string Name { get; set; } = "";
}

/// <summary>
/// Filter for the seeder list; it has no criteria of its own in the UI.
/// </summary>
public class AvailableSeedFilterModel
{
}
