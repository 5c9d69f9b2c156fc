/*
 * Builds the icon palette from a JSON icon list fetched with the UI host's HTTP client. Each icon
 * and style pair becomes one selectable entry with a CSS class name. The built list is cached in
 * _icons, so after the first successful load every call returns the same list instance. A failed
 * request or a JSON null yields an empty list that is not cached, so the next call fetches again.
 */
using Torrivo.Common.Avatars;
using Torrivo.DependencyInjection;
using Torrivo.Networking.HttpClients;
using System.Text.Json.Serialization;

namespace Torrivo.Web.UI.Components.Forms.EditorFor.ThemePalette;

public class DefaultIconPaletteProvider : IIconPaletteProvider
{
    protected const string iconJsonFilePath = "/Torrivo/lib/FontAwesome/all-icons.json";
    /// <summary>
    /// Null until a load succeeds; afterwards every caller receives this same instance.
    /// </summary>
    protected List<IconPaletteModel> _icons;

    [Inject]
    public required UIHostHttpClient HttpClient { get; init; }

    public async Task<List<IconPaletteModel>> GetIconPalette()
    {
        if (_icons != null)
        {
            return _icons;
        }
        var response = await HttpClient.Client.GetAsync(iconJsonFilePath);

        if (!response.IsSuccessStatusCode)
        {
            return new List<IconPaletteModel>();
        }

        // Deserialized straight from the response stream into a map from icon name to its search
        // terms and styles.
        var iconDictionary = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, IconJson>>(await response.Content.ReadAsStreamAsync());

        if (iconDictionary == null)
        {
            return new List<IconPaletteModel>();
        }

        var convertedList = new List<IconPaletteModel>();

        // Each icon contributes one entry per style, so key house with styles solid and regular
        // gives fa-solid fa-house and fa-regular fa-house, both named house. An icon with no
        // styles list contributes none.
        foreach(var (key, value) in iconDictionary)
        {
            if(value.Styles != null)
            {
                foreach (var style in value.Styles)
                {
                    // Missing search terms become an empty list, so consumers can search without a
                    // null check.
                    var newItem = new IconPaletteModel()
                    {
                        Name = key,
                        SearchTerms = value.SearchTerms ?? new List<string>(),
                        ClassName = $"fa-{style} fa-{key}"
                    };
                    convertedList.Add(newItem);
                }
            }
        }
        
        // Only a completed conversion is cached.
        _icons = convertedList;
        return _icons;
    }

    /// <summary>
    /// Maps the search and styles properties of each icon entry; other JSON properties are ignored
    /// during deserialization.
    /// </summary>
    private class IconJson
    {
        [JsonPropertyName("search")]
        public List<string> SearchTerms { get; set; }
        [JsonPropertyName("styles")]
        public List<string> Styles { get; set; }
    }
}
