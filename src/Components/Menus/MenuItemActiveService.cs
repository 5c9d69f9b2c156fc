using Torrivo.DependencyInjection;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Menus;

/// <summary>
/// An item counts as active when its Href equals the current base-relative path with the query
/// string and fragment removed.
/// </summary>
public class MenuItemActiveService
{
    [Torrivo.DependencyInjection.Inject]
    public NavigationManager _navigationManager { private get; init; } = default!;

    public bool ItemOrDescendantIsActive(MenuItemModel item)
    {
        return ItemIsActive(item) || item.Children.OfType<MenuItemModel>().Any((c) => ItemOrDescendantIsActive(c));
    }
    public bool ItemIsActive(MenuItemModel item)
    {
        string activePart = $"/{_navigationManager.ToBaseRelativePath(_navigationManager.Uri).Split('?', '#')[0]}";
        // The match ignores case, and an item with a null Href never matches.
        return string.Equals(activePart, item.Href, StringComparison.OrdinalIgnoreCase);
    }
}
