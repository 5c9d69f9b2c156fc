using System.Reflection;
using Microsoft.AspNetCore.Components;
using Torrivo.Web.UI.AutoPages.ListPage;
using Torrivo.Web.UI.Components.Menus;

namespace Torrivo.Web.UI.AutoPages;

/// <summary>
/// One menu item per entity that can be listed and has a routed list page.
/// </summary>
public class AutoPageMenuItemProvider : IAutoPageMenuItemProvider
{
    [Torrivo.DependencyInjection.Inject]
    public required IServiceProvider Services { protected get; init; }

    public List<MenuItemModel> GetAutoPageMenuItems()
    {
        return AutoPageTypes.Pages(Services, typeof(AutoEntityModelListPage<,>))
            .Where(p => p.Config.CanList)
            .Select(p => new MenuItemModel { Name = p.Config.IdentifierUI, Href = p.Page.GetCustomAttribute<RouteAttribute>()!.Template })
            .ToList();
    }
}
