/*
 * Drives the seeders and logged email pages of the full app on the configured server data. The
 * tests apply a seed, list and open logged emails, download one as an .eml file and open an id
 * that matches nothing. Each test builds its own context, so every one starts from the same three
 * logged emails.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Torrivo.Web.UI.Tests;

/// <summary>
/// The seeders, logged emails and logged email screens, on the stand-in server's data.
/// </summary>
public class ScreenTests
{
	/// <summary>
	/// Id of the password reset email. The view and download tests expect it in the page address
	/// and the file name.
	/// </summary>
	private const string PasswordResetId = "6d1f6c2a-0001-4a00-9000-000000000002";

	[Fact]
	public async Task Applying_a_seed_seeds_the_server_and_shows_the_info_box()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await ctx.RenderAppAt("/seeders");
		app.WaitForAssertion(() => Assert.Equal(2, app.FindAll("list-item").Count));

		app.FindAll("list-item").Single(i => i.TextContent.Contains("Newsletter")).QuerySelector("button.apply-seed")!.Click();

		// Applying the seed shows a message box, and its button must remove the box.
		app.WaitForAssertion(() => Assert.Contains("The seeder Newsletter has completed", app.Find("message-box").TextContent));
		app.Find("message-box button").Click();
		Assert.Empty(app.FindAll("message-box"));
		ctx.Services.GetRequiredService<NavigationManager>().NavigateTo("/loggedemails");
		// The list grows from three to five, so applying this seeder adds two logged emails.
		app.WaitForAssertion(() => Assert.Equal(5, app.FindAll("list-item").Count));
	}

	[Fact]
	public async Task Logged_emails_list_their_rows_and_open_one_email_read_only()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await ctx.RenderAppAt("/loggedemails");
		app.WaitForAssertion(() => Assert.Equal(3, app.FindAll("list-item").Count));

		app.FindAll("list-item").Single(i => i.TextContent.Contains("Password reset")).QuerySelector("button.view-content")!.Click();

		Assert.EndsWith($"/loggedemail/{PasswordResetId}", ctx.Services.GetRequiredService<NavigationManager>().Uri);
		// The email opens read-only with four inputs in order: date, subject, recipient and the
		// body as raw HTML.
		app.WaitForAssertion(() => Assert.Equal(
			new[] { "2025-03-02", "Password reset", "ben@example.com", "<p>Use this link to reset your password.</p>" },
			app.FindAll("main input").Select(i => i.GetAttribute("value"))));
		Assert.All(app.FindAll("main input"), i => Assert.True(i.HasAttribute("disabled")));
	}

	[Fact]
	public async Task Download_eml_hands_the_email_to_the_browser_as_an_eml_file()
	{
		await using var ctx = new TorrivoTestContext();
		// The downloads module is set up by its exact path so its calls can be checked.
		var downloads = ctx.JSInterop.SetupModule("./Torrivo/js/torrivo-downloads.js");
		var app = await ctx.RenderAppAt("/loggedemails");
		app.WaitForAssertion(() => Assert.Equal(3, app.FindAll("list-item").Count));

		app.FindAll("list-item").Single(i => i.TextContent.Contains("Password reset")).QuerySelector("button.download-eml")!.Click();

		var call = downloads.VerifyInvoke("downloadFileFromStream");
		// The first argument is the file name built from the email id, and the fourth is the MIME
		// type for a whole email message.
		Assert.Equal($"{PasswordResetId}.eml", call.Arguments[0]);
		Assert.Equal("message/rfc822", call.Arguments[3]);
	}

	[Fact]
	public async Task An_unknown_logged_email_leaves_the_fields_empty()
	{
		await using var ctx = new TorrivoTestContext();
		// A new random Guid matches no email. The page still renders its four inputs, all empty.
		var app = await ctx.RenderAppAt($"/loggedemail/{Guid.NewGuid()}");

		app.WaitForAssertion(() => Assert.Equal(4, app.FindAll("main input").Count));
		Assert.All(app.FindAll("main input"), i => Assert.True(string.IsNullOrEmpty(i.GetAttribute("value"))));
	}
}
