/*
 * Extension helpers on NavigationManager that read the current query string, replace it, set or
 * remove one parameter, and parse one parameter into a typed value. Each change navigates to the
 * new URL.
 */
using Torrivo.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using System.Collections.ObjectModel;

namespace Torrivo.Web.UI.Utilities;

public static class NavigationManagerExtensions
{
    /// <summary>
    /// Uri.Query includes the leading '?', or is empty when the URL has no query.
    /// </summary>
    public static string QueryString(this NavigationManager navigationManager)
        => navigationManager.ToAbsoluteUri(navigationManager.Uri).Query;

    /// <summary>
    /// Removes ALL query parameters and applies a new single query string
    /// </summary>
    /// <param name="navigationManager"></param>
    /// <param name="queryString"></param>
    public static void ApplyQuery(this NavigationManager navigationManager, string queryString)
    {
        var uri = navigationManager.ToAbsoluteUri(navigationManager.Uri).GetLeftPart(UriPartial.Path);
        navigationManager.NavigateTo($"{uri}?{queryString}");
    }

    /// <summary>
    /// Update single query parameter without affecting the rest
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="navigationManager"></param>
    /// <param name="name">name of the query</param>
    /// <param name="value">value, will use ToString</param>
    public static void UpdateQueryParameter<T>(this NavigationManager navigationManager, string name, T value)
    {
        // A null value becomes a null entry, which GetUriWithQueryParameters treats as removing
        // that parameter.
        var queryParameters = new Dictionary<string, object?>
        {
            [name] = value?.ToString()
        };


        var uri = navigationManager.GetUriWithQueryParameters(new ReadOnlyDictionary<string, object?>(queryParameters));

        navigationManager.NavigateTo(uri);
    }

    public static void RemoveQueryParameter(this NavigationManager navigationManager, string name)
    {
        // A null bool? tells GetUriWithQueryParameter to remove the named parameter; the cast only
        // selects an overload.
        var uri = navigationManager.GetUriWithQueryParameter(name, (bool?)null);

        navigationManager.NavigateTo(uri);
    }

    public static bool TryGetQueryParameter<TParameter>(this NavigationManager navigationManager, string key, out TParameter value)
    {
        var queryDictionary = QueryHelpers.ParseQuery(navigationManager.ToAbsoluteUri(navigationManager.Uri).Query);

        if (queryDictionary.TryGetValue(key, out var values))
        {
            // Repeated values for the same key are joined with commas by StringValues.ToString
            // before ParseAs converts them.
            value = values.ToString().ParseAs<TParameter>();
            return true;
        }
        // A missing key returns false with the type's default, such as 0 for int.
        value = default;
        return false;
    }
}
