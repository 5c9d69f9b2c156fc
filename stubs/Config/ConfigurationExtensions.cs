// Stand-in for the maker's Torrivo.Config assembly: typed settings read from IConfiguration.
using Microsoft.Extensions.Configuration;

namespace Torrivo.Config;

public static class ConfigurationExtensions
{
	/// <summary>
	/// Binds the section to a new T; a missing section gives a T with its defaults.
	/// </summary>
	public static T GetSettings<T>(this IConfiguration configuration, string key) where T : new()
	{
		return configuration.GetSection(key).Get<T>() ?? new T();
	}
}
