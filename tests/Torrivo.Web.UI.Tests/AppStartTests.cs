using Bunit;
using Xunit;

namespace Torrivo.Web.UI.Tests;

public class AppStartTests
{
	[Fact]
	public async Task TorrivoApp_renders_through_the_registries_and_setup_actions()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();

		var app = ctx.Render<TorrivoApp>();

		Assert.Contains("torrivo-torrivo-layout", app.Markup);
	}
}
