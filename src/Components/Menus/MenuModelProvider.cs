/*
 * Keeps one menu model built from the auto-page menu items, with an extra Seeders entry when the
 * host runs in Development. Initialise must run first, since menuModel is never set anywhere else
 * and GetMenuModel returns it as it stands. RefreshMenuModel awaits an overridable hook and then
 * raises MenuModelChanged.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.UI.AutoPages;
using Microsoft.Extensions.Hosting;

namespace Torrivo.Web.UI.Components.Menus;

public class MenuModelProvider : IMenuModelProvider
{
    protected MenuModel menuModel;


    [Inject] public required IAutoPageMenuItemProvider? _autoPageMenuItemProvider { protected get; init; }
    [Inject] public required IHostEnvironment _hostEnvironment { protected get; init; }


    public event EventHandler MenuModelChanged;

    protected virtual Task OnRefreshMenuModel()
    {
        return Task.CompletedTask;
    }


    public virtual MenuModel GetMenuModel() => menuModel;

    public async Task RefreshMenuModel()
    {
        await OnRefreshMenuModel();
        // The event fires only after the hook's task completes, so handlers see whatever the hook
        // changed.
        MenuModelChanged?.Invoke(this, EventArgs.Empty);
    }

    public virtual void Initialise()
    {
        menuModel = new MenuModel();
        // A null provider contributes an empty list, so the menu then holds at most the
        // development entry.
        menuModel.MenuItems.AddRange(_autoPageMenuItemProvider?.GetAutoPageMenuItems() ?? new List<MenuItemModel>());

        if (_hostEnvironment.IsDevelopment())
            menuModel.MenuItems.Add(new MenuItemModel
            {
                Name = "Seeders",
                Href = "/Seeders",
                IconClass = "fas fa-seedling"
            });
    }
}
