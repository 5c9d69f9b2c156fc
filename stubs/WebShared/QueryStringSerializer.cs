// Stand-in for the maker's Torrivo.Web.Shared assembly: writes objects into a query string and
// reads them back, one object per query parameter, as URL-escaped JSON.
using System.Text.Json;

namespace Torrivo.Web.Shared.Services.QueryString;

public class QueryStringSerializer
{
	private static readonly JsonSerializerOptions _jsonOptions = new(JsonSerializerDefaults.Web);

	/// <summary>
	/// Reads the parameter called name from a query string such as "?filter=...&amp;page=2". With
	/// an empty name the whole query is the value. Gives default when the parameter is missing,
	/// empty or not valid JSON for T.
	/// </summary>
	public T? Deserialize<T>(string query, string name)
	{
		var value = FindValue(query ?? "", name ?? "");
		if (string.IsNullOrEmpty(value))
		{
			return default;
		}

		try
		{
			return JsonSerializer.Deserialize<T>(value, _jsonOptions);
		}
		catch (JsonException)
		{
			return default;
		}
	}

	/// <summary>
	/// Writes value as "name=&lt;escaped JSON&gt;", without a leading "?". With an empty name the
	/// result is the escaped JSON alone.
	/// </summary>
	public string Serialize<T>(T value, string name)
	{
		var json = Uri.EscapeDataString(JsonSerializer.Serialize(value, _jsonOptions));
		return string.IsNullOrEmpty(name) ? json : $"{Uri.EscapeDataString(name)}={json}";
	}

	private static string? FindValue(string query, string name)
	{
		var pairs = query.StartsWith('?') ? query[1..] : query;
		if (name.Length == 0)
		{
			return Unescape(pairs);
		}

		foreach (var pair in pairs.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			var separator = pair.IndexOf('=');
			var key = separator < 0 ? pair : pair[..separator];
			if (Unescape(key) == name)
			{
				return separator < 0 ? "" : Unescape(pair[(separator + 1)..]);
			}
		}

		return null;
	}

	/// <summary>
	/// A '+' in a query string stands for a space; Uri.EscapeDataString never writes one.
	/// </summary>
	private static string Unescape(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));
}
