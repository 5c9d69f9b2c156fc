/*
 * Plain data for one menu entry that serves both as a parent, through Children, and as a link,
 * through Href. Renderers read its name, icon and CSS class, optional number and children.
 */
namespace Torrivo.Web.UI.Components.Menus;

public class MenuItemModel : IParentMenuItemModel, IHrefMenuItemModel
{
    public string Name { get; set; } = default!;
    public string? Href { get; set; }
    /// <summary>
    /// Starts empty, so renderers can enumerate it without a null check.
    /// </summary>
    public List<IMenuItemModel> Children { get; set; } = new();
    public ItemStatus Status { get; set; }
    public int? Number { get; set; }
    public string? CssClass { get; set; }
    public string? IconClass { get; set; }

    public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; } = new Dictionary<string, object>();
}
