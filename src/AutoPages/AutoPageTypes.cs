using System.Reflection;
using Microsoft.AspNetCore.Components;
using Torrivo.Utilities;
using Torrivo.Web.Shared.Config;

namespace Torrivo.Web.UI.AutoPages;

/// <summary>
/// Finds the routed subclasses of the auto pages. A page belongs to the registered entity config
/// whose Identifier begins its route, as in the addresses AutoPageNavigator builds.
/// </summary>
internal static class AutoPageTypes
{
    /// <summary>
    /// Each routed page derived from the given generic auto page, with the config it belongs to.
    /// </summary>
    public static IEnumerable<(IWebEntityConfig Config, Type Page)> Pages(IServiceProvider services, Type autoPage)
    {
        var pages = TypeHelper.Default.FindAllDescendants<BaseAutoPage>().Where(page => ModelOf(page, autoPage) != null).ToList();
        return TypeHelper.Default.FindAllDescendants<IWebEntityConfig>()
            .Select(services.GetService).OfType<IWebEntityConfig>()
            .SelectMany(config => pages
                .Where(page => page.GetCustomAttributes<RouteAttribute>().Any(route => route.Template.StartsWith($"/{config.Identifier}/", StringComparison.OrdinalIgnoreCase)))
                .Select(page => (config, page)));
    }

    /// <summary>
    /// The model type the page passes to the generic auto page; null when it does not derive from it.
    /// </summary>
    public static Type? ModelOf(Type page, Type autoPage)
    {
        for (var type = page; type != null; type = type.BaseType)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == autoPage)
            {
                return type.GetGenericArguments()[0];
            }
        }
        return null;
    }
}
