/*
 * Reads and writes a typed object as the current page's query string. QueryStringSerializer does
 * the conversion and NavigationManager supplies the URL. Both methods do their work synchronously
 * and only wrap the result in a completed Task.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Services.QueryString;
using Torrivo.Web.UI.Utilities;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Services.Navigation;

public class NavigationManagerSerializer
{
    [Torrivo.DependencyInjection.Inject]
    public required NavigationManager _navigationManager { private get; init; }
    [Torrivo.DependencyInjection.Inject]
    public required QueryStringSerializer _queryStringSerializer { private get; init; }

    public virtual Task<T?> GetFromNavigationQuery<T>(string parameterName = "")
    {
        var queryString = _navigationManager.QueryString();
        var parameter = _queryStringSerializer.Deserialize<T>(queryString, parameterName);

        return Task.FromResult(parameter);
    }

    public virtual Task SetNavigationQuery<T>(T parameter, string parameterName = "")
    {
        var queryString = _queryStringSerializer.Serialize(parameter, parameterName);
        // ApplyQuery replaces the whole query string and then navigates, so any other parameters
        // already in the URL are lost.
        _navigationManager.ApplyQuery(queryString);

        return Task.CompletedTask;
    }

}
