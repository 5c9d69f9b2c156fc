/*
 * Shared base for menus. It takes the menu model from an injected provider and re-renders whenever
 * the provider raises MenuModelChanged. It also records which parent item is expanded, one at a
 * time. Item components call ExpandMenuItem and CloseExpandedItem and query
 * ItemOrDescendantIsExpanded, so expanding a nested item also marks each of its ancestors as
 * expanded.
 */
using Torrivo.Common.Avatars;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Menus;

public class MenuComponentBase : ComponentBase, IDisposable
{
    [Inject]
    public required IMenuModelProvider MenuModelProvider { protected get; init; }
    [Inject]
    public required NavigationManager NavigationManager { protected get; init; }

    /// <summary>
    /// Not cached; every read goes back to the provider.
    /// </summary>
    protected MenuModel MenuModel => MenuModelProvider.GetMenuModel();
    protected bool IsActive => false;

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);

        // Removed first, so that repeated parameter sets keep a single subscription.
        MenuModelProvider.MenuModelChanged -= HandleMenuModelChanged;
        MenuModelProvider.MenuModelChanged += HandleMenuModelChanged;
        // The provider is initialised before the first render, and the refresh is awaited only
        // after the base has rendered; the refreshed model arrives through the change event.
        MenuModelProvider.Initialise();
        await base.SetParametersAsync(ParameterView.Empty);
        await MenuModelProvider.RefreshMenuModel();
    }

    private void HandleMenuModelChanged(object? sender, EventArgs args)
    {
        StateHasChanged();
    }

    /// <summary>
    /// Without unsubscribing, the provider would keep calling StateHasChanged on a disposed
    /// component.
    /// </summary>
    public void Dispose()
    {
        MenuModelProvider.MenuModelChanged -= HandleMenuModelChanged;
    }

    private IParentMenuItemModel? _expandedMenuItem = null;

    public void ExpandMenuItem(IParentMenuItemModel itemToOpen)
    {
        // Replaces any earlier choice, so at most one item is expanded at a time.
        _expandedMenuItem = itemToOpen;
        StateHasChanged();
    }
    public void CloseExpandedItem()
    {
        // Skips the re-render when nothing was expanded.
        if (_expandedMenuItem is not null)
        {
            _expandedMenuItem = null;
            StateHasChanged();
        }
    }
    public bool ItemOrDescendantIsExpanded(IParentMenuItemModel item)
    {
        // The check recurses depth-first through parent children and compares by reference; for
        // example, if C is expanded under B under A, the check is true for A, B and C.
        return _expandedMenuItem == item || item.Children.OfType<IParentMenuItemModel>().Any(childItem => ItemOrDescendantIsExpanded(childItem));
    }
}
