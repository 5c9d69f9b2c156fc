/*
 * Renders the whole app in a bunit context and checks its outer shell. The tests cover the layout
 * with its logo and menu, the not-found page for an unknown address (the default one or a type set
 * on UIGlobalConfig), and the mobile menu toggle. Each test builds its own context and awaits
 * SetupAsync before resolving any service. Navigation and config are changed before Render, so the
 * first render already sees them.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.Web.UI.Config;
using Xunit;

namespace Torrivo.Web.UI.Tests;

public class AppStartTests
{
	[Fact]
	public async Task TorrivoApp_renders_the_layout_with_logo_menu_and_no_account_widget_when_sign_in_is_off()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();

		var app = ctx.Render<TorrivoApp>();

		// WaitForAssertion retries the check on each render until it passes or times out, so the
		// checks after it run once the logo is in the header.
		app.WaitForAssertion(() => Assert.Equal("logo.svg", app.Find("header img.logo").GetAttribute("src")));
		Assert.Contains("Seeders", app.Find("main-menu-container").TextContent);
		// Sign-in is off in the default context, so no account widget may appear anywhere in the
		// markup.
		Assert.Empty(app.FindAll("account-widget"));
		Assert.DoesNotContain("Nothing was found", app.Markup);
	}

	[Fact]
	public async Task An_unknown_address_renders_the_not_found_page_inside_the_layout()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		ctx.Services.GetRequiredService<NavigationManager>().NavigateTo("/no/such/page");

		var app = ctx.Render<TorrivoApp>();

		Assert.Contains("Nothing was found at this address.", app.Find("main").TextContent);
	}

	[Fact]
	public async Task A_configured_not_found_type_replaces_the_default_page()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		// The config type is set before navigating and rendering, so the router uses the custom
		// component on its first render.
		ctx.Services.GetRequiredService<UIGlobalConfig>().NotFoundType = typeof(CustomNotFound);
		ctx.Services.GetRequiredService<NavigationManager>().NavigateTo("/no/such/page");

		var app = ctx.Render<TorrivoApp>();

		Assert.Equal("custom", app.Find("custom-not-found").TextContent);
		Assert.DoesNotContain("Nothing was found", app.Markup);
	}

	[Fact]
	public async Task The_menu_toggle_opens_the_mobile_menu_and_navigation_collapses_it()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		var app = ctx.Render<TorrivoApp>();

		app.Find("button.menu-toggle").Click();
		// The attribute holds the bool's ToString text, so "False" means the menu is shown on
		// mobile.
		Assert.Equal("False", app.Find("main-menu-container").GetAttribute("mobile-hidden"));

		ctx.Services.GetRequiredService<NavigationManager>().NavigateTo("/elsewhere");
		// The navigation happens outside any rendered event, so the collapse is awaited with a
		// retrying assertion rather than checked at once.
		app.WaitForAssertion(() => Assert.Equal("True", app.Find("main-menu-container").GetAttribute("mobile-hidden")));
	}

	/// <summary>
	/// Renders a single custom tag, so the test can tell its output apart from the default
	/// not-found text.
	/// </summary>
	private class CustomNotFound : ComponentBase
	{
		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
			=> builder.AddMarkupContent(0, "<custom-not-found>custom</custom-not-found>");
	}
}
