using Torrivo.Web.Shared.Models;

namespace Torrivo.Web.UI.AutoPages.ActionProviders;

/// <summary>
/// A single piece of user interaction whose execution cycle is defined by <see cref="ClickHandler" /> or <see cref="Href" />.
/// </summary>
public class UIAction<TActionContext> where TActionContext : IActionContext
{
	/// <summary>
	/// Used as the button text and tooltip and in the css class, so it must be set.
	/// </summary>
	public string Name { get; set; } = null!;
	public string? Description { get; set; }
	public string? Icon { get; set; }
	public string? IconPosition { get; set; }
	public bool Disabled { get; set; } = false;
	public string? DisabledReason { get; set; } = null!;
	public bool IsPrimaryAction { get; set; } = false;
	public string? Href { get; set; }
	/// <summary>
	/// Gets the action context of the component that renders it, which may be null.
	/// </summary>
	public Func<TActionContext, Task>? ClickHandler { get; set; }
}

/// <summary>
/// A single peice of user interaction for a given list entity.
/// </summary>
/// <typeparam name="TListModel">The type of the listing model</typeparam>
public class UIListItemAction<TListModel> : UIAction<ListItemModelActionContext<TListModel>> 
	where TListModel : IEntityModel
{ }

/// <summary>
/// A single peice of user interaction for a list of entities.
/// </summary>
/// <typeparam name="TListModel">The type of the listing model</typeparam>
public class UIListAction<TListModel> : UIAction<ListActionContext<TListModel>> 
{ }

/// <summary>
/// A single peice of user interaction for an entity that is currently being inserted.
/// </summary>
/// <typeparam name="TEditModel">The type of the editing model</typeparam>
public class UIInsertAction<TEditModel> : UIAction<InsertModelActionContext<TEditModel>> 
	where TEditModel : IEntityModel
{ }

/// <summary>
/// A single peice of user interaction for an entity that is currently being updated.
/// </summary>
/// <typeparam name="TEditModel">The type of the editing model</typeparam>
public class UIUpdateAction<TEditModel> : UIAction<UpdateModelActionContext<TEditModel>> 
	where TEditModel : IEntityModel
{ }

/// <summary>
/// A single peice of user interaction for an entity that is currently being displayed.
/// </summary>
/// <typeparam name="TDisplayModel">The type of the display model</typeparam>
public class UIDisplayAction<TDisplayModel> : UIAction<DisplayModelActionContext<TDisplayModel>> 
	where TDisplayModel : IEntityModel
{ }
