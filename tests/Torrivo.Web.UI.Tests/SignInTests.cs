/*
 * Runs sign-in through the whole app with sign-in switched on, and the User settings supply the
 * identity that gets signed in. One test opens a page that needs authorization and checks that it
 * passes through the login address and comes back signed in. The other drives the account widget
 * from signed out to signed in and out again. SignedIn asks the app's registered
 * AuthenticationStateProvider each time.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Torrivo.Web.UI.Tests;

/// <summary>
/// Sign-in through the real app with the stand-in sign-in service.
/// </summary>
public class SignInTests
{
	/// <summary>
	/// These settings go into the configuration last and give the name, email, first name, last
	/// name and tenant of the signed-in user.
	/// </summary>
	private static readonly Dictionary<string, string?> User = new()
	{
		["StandInSignIn:Name"] = "ada",
		["StandInSignIn:Email"] = "ada@example.com",
		["StandInSignIn:FirstName"] = "Ada",
		["StandInSignIn:LastName"] = "Lovelace",
		["StandInSignIn:TenantName"] = "Engines Ltd",
	};

	/// <summary>
	/// Identity can be null, and comparing with true counts that as signed out.
	/// </summary>
	private static async Task<bool> SignedIn(TorrivoTestContext ctx)
		=> (await ctx.Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync()).User.Identity?.IsAuthenticated == true;

	[Fact]
	public async Task Authorize_page_signed_out_goes_to_login_and_returns_signed_in()
	{
		await using var ctx = new TorrivoTestContext(signInDisabled: false, User);
		await ctx.SetupAsync();
		var nav = ctx.Services.GetRequiredService<NavigationManager>();
		var visited = new List<string>();
		// Every location change is recorded, so the pass through the login address can be checked
		// after the round trip.
		nav.LocationChanged += (_, e) => visited.Add(e.Location);
		ctx.Render<TorrivoApp>();
		Assert.False(await SignedIn(ctx));

		// The round trip runs synchronously; the assertions read the URL and the auth state only,
		// since the page's own content needs the list services.
		nav.NavigateTo("/seeders");

		Assert.Equal("http://localhost/seeders", nav.Uri);
		// The address ends back on /seeders, and the login stop carries the original address
		// escaped as returnUrl.
		Assert.Contains("http://localhost/authentication/login?returnUrl=" + Uri.EscapeDataString("http://localhost/seeders"), visited);
		Assert.True(await SignedIn(ctx));
	}

	[Fact]
	public async Task Account_widget_shows_the_user_and_signs_out()
	{
		await using var ctx = new TorrivoTestContext(signInDisabled: false, User);
		await ctx.SetupAsync();
		var nav = ctx.Services.GetRequiredService<NavigationManager>();
		var app = ctx.Render<TorrivoApp>();
		Assert.Equal("Sign in", app.Find("account-widget button").TextContent);

		// Going to the login address signs in, and the widget switches to its authorized form,
		// whose popup holds the account card.
		nav.NavigateTo("authentication/login");
		app.WaitForElement("account-widget-authorized popup-trigger").Click();
		// The card title joins the first and last names from the settings.
		app.WaitForAssertion(() => Assert.Equal("Ada Lovelace", app.Find("account-card .title").TextContent));

		app.Find("account-card button.sign-out").Click();
		app.WaitForAssertion(() => Assert.Equal("Sign in", app.Find("account-widget button").TextContent));
		Assert.False(await SignedIn(ctx));
		// Signing out returns to the root address and brings the widget back to its Sign in
		// button.
		Assert.Equal("http://localhost/", nav.Uri);
	}
}
