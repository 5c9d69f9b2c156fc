// Stand-in for the maker's Torrivo.Networking assembly: OAuth switch, the configured web URLs and
// the URL helpers built on them.
using Microsoft.Extensions.Configuration;

namespace Torrivo.Networking;

/// <summary>
/// The SPA's OAuth settings (configuration section "TorrivoSpaOAuthSettings").
/// </summary>
public class TorrivoOAuthSettings
{
	public bool Disabled { get; set; }
}

/// <summary>
/// Base URLs of the Torrivo web services (configuration section "TorrivoWebUrls").
/// </summary>
public class TorrivoWebUrls
{
	public string? ApiBaseUrl { get; set; }

	public string? AuthBaseUrl { get; set; }
}

public static class TorrivoWebUrlsConfigurationExtensions
{
	public const string SectionName = "TorrivoWebUrls";

	/// <summary>
	/// Null when the section is missing.
	/// </summary>
	public static TorrivoWebUrls? GetTorrivoWebUrls(this IConfiguration configuration)
		=> configuration.GetSection(SectionName).Get<TorrivoWebUrls>();
}

/// <summary>
/// Builds links to pages of the authentication site.
/// </summary>
public class WebUrlHelper
{
	private readonly IConfiguration _configuration;

	public WebUrlHelper(IConfiguration configuration)
	{
		_configuration = configuration;
	}

	/// <summary>
	/// The path under TorrivoWebUrls:AuthBaseUrl; the path unchanged when no base URL is set.
	/// </summary>
	public string GetAuthUrl(string path)
	{
		var baseUrl = _configuration.GetTorrivoWebUrls()?.AuthBaseUrl;
		if (string.IsNullOrEmpty(baseUrl))
		{
			return path;
		}

		return $"{baseUrl.TrimEnd('/')}/{path.TrimStart('/')}";
	}
}

/// <summary>
/// Names the query parameter that carries the tenant to switch to.
/// </summary>
public class TenantSwitchUrlHelper
{
	public const string TenantSwitchQueryKey = "tenantId";

	public string GetTenantSwitchQueryKey() => TenantSwitchQueryKey;
}
