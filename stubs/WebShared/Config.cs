// Stand-in for the maker's Torrivo.Web.Shared assembly: the per-entity configuration the auto
// pages read.
namespace Torrivo.Web.Shared.Config;

/// <summary>
/// What the UI may do with one kind of entity, and the names it goes by.
/// </summary>
public interface IWebEntityConfig
{
	/// <summary>
	/// The entity's code name, as used in URLs.
	/// </summary>
	string Identifier { get; }

	/// <summary>
	/// The entity's name as shown to users.
	/// </summary>
	string IdentifierUI { get; }

	bool CanList { get; }

	bool CanView { get; }

	bool CanInsert { get; }

	bool CanUpdate { get; }

	bool CanDelete { get; }

	/// <summary>
	/// True when there is only ever one of the entity, so it has no list page.
	/// </summary>
	bool IsSingleInstance { get; }
}
