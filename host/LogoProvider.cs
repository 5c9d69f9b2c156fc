using Torrivo.Web.Shared.Monitoring.Branding;

namespace Torrivo.Web.UI.Host;

/// <summary>
/// The host's logo, a blank placeholder image.
/// </summary>
public class LogoProvider : ILogoProvider
{
	public Task<string?> GetLogoSrc() => Task.FromResult<string?>("logo.svg");
}
