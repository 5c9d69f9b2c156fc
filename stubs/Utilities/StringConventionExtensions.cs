// Stand-in for the maker's Torrivo.Utilities assembly: naming conventions for CSS tokens and UI
// text, and parsing of query string values.
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Torrivo.Utilities;

public static class StringConventionExtensions
{
	// Between a lower case letter or digit and a capital, and before the last capital of an
	// acronym followed by a lower case letter ("HTMLEditor" -> "HTML Editor").
	private static readonly Regex _wordBoundary = new("(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])");

	/// <summary>
	/// Lower case kebab token: "EditorForString" -> "editor-for-string".
	/// </summary>
	public static string cssformat(this string? value)
	{
		var words = _wordBoundary.Replace(value ?? "", "-");
		return Regex.Replace(words, "[^A-Za-z0-9]+", "-").Trim('-').ToLowerInvariant();
	}

	/// <summary>
	/// The type name without its arity suffix, followed by its type arguments: List&lt;int&gt; -> "list-int32".
	/// </summary>
	public static string cssformat(this Type type)
	{
		var name = type.IsGenericType ? type.Name[..type.Name.IndexOf('`')] : type.Name;
		return string.Join("-", type.GetGenericArguments().Select(a => a.cssformat()).Prepend(name.cssformat()));
	}

	/// <summary>
	/// Words of a code name for display: "FirstName" -> "First Name".
	/// </summary>
	public static string FormatCodeTokenForUi(this string value)
	{
		return _wordBoundary.Replace(value, " ").Replace('_', ' ').Trim();
	}

	public static T ParseAs<T>(this string value)
	{
		return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value)!;
	}
}
