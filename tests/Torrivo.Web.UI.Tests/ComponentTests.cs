/*
 * Renders avatars, notifications, the header section and small widgets: the action button, item
 * tag, dropdowns, selects, paginator and search bar, each in a context set up as the app is.
 * Started builds and sets up a context and hands it to the caller, which disposes it with await
 * using. Most tests render one component with parameters and drive it through clicks or changes.
 * They then check the markup and the values passed to callbacks. The header test renders the whole
 * app at a widget display address.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Models.Avatars;
using Torrivo.Web.Shared.Models.Notifications;
using Torrivo.Web.Shared.Models.Users;
using Torrivo.Web.UI.Components;
using Torrivo.Web.UI.Components.Avatars;
using Torrivo.Web.UI.Components.Loaders;
using Torrivo.Web.UI.Components.Notifications;
using Torrivo.Web.UI.Components.Select;
using Xunit;

namespace Torrivo.Web.UI.Tests;

/// <summary>
/// Avatars, notifications, the header section and the small widgets, wired as the host wires them.
/// </summary>
public class ComponentTests
{
	/// <summary>
	/// Ownership passes to the caller, which must dispose the returned context.
	/// </summary>
	private static async Task<TorrivoTestContext> Started()
	{
		var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		return ctx;
	}

	[Fact]
	public async Task User_avatars_come_from_the_server_and_fall_back_to_initials_without_an_id()
	{
		await using var ctx = await Started();
		// Builds a user with the same Guid as both its id and its tenant management user id, and
		// returns the rendered avatar element.
		IElement Avatar(string id, string first, string last) => ctx.Render<UserAvatar>(p => p.Add(x => x.UserInfo,
			new UserInfoModel { Id = Guid.Parse(id), TenantManagementUserId = Guid.Parse(id), FirstName = first, LastName = last })).Find("avatar");

		var ann = Avatar("6d1f6c2a-0005-4a00-9000-000000000001", "Ann", "Archer");
		var ben = Avatar("6d1f6c2a-0005-4a00-9000-000000000002", "Ben", "Baker");
		var guest = Avatar("00000000-0000-0000-0000-000000000000", "Zed", "Zulu");
		var unknown = Avatar("6d1f6c2a-0005-4a00-9000-000000000009", "No", "One");
		var image = ctx.Render<Avatar>(p => p.Add(x => x.Model, new AvatarModel { ContentUrl = "a.png", Icon = "fas fa-x", SummaryCharacters = "X" })).Find("avatar");

		// Users known to the server come back with their own initials or icon and a background
		// colour. An id the server does not know renders a placeholder instead.
		Assert.Equal(("AA", "background-color: #2e7d32;"), (ann.TextContent, ann.GetAttribute("style")));
		Assert.Equal("fas fa-user-tie", ben.QuerySelector("span")!.ClassName);
		Assert.Equal(("ZZ", "background-color: #ffa500;"), (guest.TextContent, guest.GetAttribute("style")));
		Assert.True(unknown.HasAttribute("placeholder"));
		// With a content URL set, the avatar renders only the image, not the icon or the summary
		// characters.
		Assert.Equal("<img src=\"a.png\" torrivo-avatar=\"\">", image.InnerHtml);
	}

	[Fact]
	public async Task Notification_widget_lists_the_servers_notifications_by_group_newest_group_first()
	{
		await using var ctx = await Started();
		// The app's start actions hand the server's notifications to the view model.
		ctx.Render<TorrivoApp>();
		// The widget is rendered after the app, so the notifications handed over at start are
		// already there.
		var cut = ctx.Render<NotificationWidget>();

		cut.Find("popup-trigger").Click();
		var groups = cut.FindAll("notification-group");

		// Reads the first text line of each group's source or header element. Messages comes first
		// as the newer group.
		Assert.Equal(["Messages", "Invoices"], groups.Select(g => g.QuerySelector(".notification-source, .group-header")!.TextContent.Trim().Split('\n')[0].Trim()));
		Assert.Equal("3", groups[1].QuerySelector(".count")!.TextContent);
		Assert.Contains("paid invoice 1003.", groups[1].QuerySelector("notification-item")!.TextContent);
		// The second invoice item's indicator lacks the active class, while the first and third
		// have it.
		Assert.Equal(["indicator active", "indicator", "indicator active"], groups[1].QuerySelectorAll("notification-item .indicator").Select(i => i.ClassName));
		// A collapsed group's class ends in a space with no modifier, and the toggle adds show.
		Assert.Equal("group-items ", cut.Find(".group-items").ClassName);
		cut.Find(".notification-toggle").Click();
		Assert.Equal("group-items show", cut.Find(".group-items").ClassName);
	}

	/// <summary>
	/// Each age is floored in its largest whole unit, and a count of one drops the plural s: 36
	/// hours gives 1 day, 5.5 hours gives 5 hours, 7.2 minutes gives 7 minutes, and half a minute
	/// gives 30 seconds.
	/// </summary>
	[Theory]
	[InlineData(3 * 24 * 60, "3 days ago")]
	[InlineData(36 * 60, "1 day ago")]
	[InlineData(5 * 60 + 30, "5 hours ago")]
	[InlineData(61, "1 hour ago")]
	[InlineData(7.2, "7 minutes ago")]
	[InlineData(1.5, "1 minute ago")]
	[InlineData(0.5, "30 seconds ago")]
	public void Notification_age_is_told_in_its_largest_whole_unit(double minutesAgo, string age)
	{
		// The time is taken from DateTime.Now, so the age is measured against the clock when
		// GetAgeString runs.
		var item = new NotificationItem { Item = new NotificationModel { Time = DateTime.Now.AddMinutes(-minutesAgo) } };

		Assert.Equal(age, item.GetAgeString());
	}

	[Fact]
	public async Task The_widget_page_fills_the_header_section_until_it_is_left_and_shows_its_tags_and_its_uploaded_drawing()
	{
		// Sign-in is turned on here, so the header shows the account widget.
		await using var ctx = new TorrivoTestContext(signInDisabled: false);
		var canvas = ctx.JSInterop.SetupModule("./Torrivo/js/torrivo-canvas.js");
		// The base64 reply makes the upload button produce an image to store.
		canvas.Setup<string>("getCanvasBase64", _ => true).SetResult(Convert.ToBase64String([1, 2, 3]));
		var app = await ctx.RenderAppAt("/widget/display/6d1f6c2a-0006-4a00-9000-000000000001");

		app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll("header notification-widget")));
		Assert.NotEmpty(app.FindAll("header account-widget"));
		app.Find("header help-widget popup-trigger").Click();
		Assert.Equal(["Help", "Contact Support"], app.FindAll("header help-options a").Select(a => a.TextContent));
		// The uploaded drawing comes back as the canvas image, which a new canvas draws.
		app.Find("main button.upload").Click();
		app.WaitForAssertion(() => Assert.Single(canvas.Invocations["drawImageToCanvas"]));
		app.Find("item-tag button.delete").Click();
		// After the delete no tag remains on the page.
		Assert.Empty(app.FindAll("item-tag"));

		ctx.Services.GetRequiredService<NavigationManager>().NavigateTo("/widget/list");
		// Leaving the page clears the help widget from the header section, while the account
		// widget stays.
		app.WaitForAssertion(() => Assert.Empty(app.FindAll("header help-widget")));
		Assert.NotEmpty(app.FindAll("header account-widget"));
	}

	[Fact]
	public async Task Action_button_is_loading_and_ignores_clicks_until_its_action_ends()
	{
		await using var ctx = await Started();
		var release = new TaskCompletionSource();
		var runs = 0;
		var cut = ctx.Render<ActionButton>(p => p.AddChildContent("Go").AddUnmatched("class", "primary").Add(x => x.OnClick, async () =>
		{
			runs++;
			await release.Task;
		}));

		// The first click is started but not awaited, so its action is still running when the
		// second click comes and is ignored.
		var first = cut.Find("button").ClickAsync(new());
		cut.Find("button").Click();
		// The class given as an unmatched attribute lands on the button itself.
		Assert.Equal((1, "primary"), (runs, cut.Find("button").ClassName));
		Assert.True(cut.Find("button").HasAttribute("loading"));
		release.SetResult();
		await first;
		Assert.False(cut.Find("button").HasAttribute("loading"));
		// Once the action has ended, the button takes clicks again, and the count reaches 2.
		cut.Find("button").Click();
		Assert.Equal(2, runs);
	}

	[Fact]
	public async Task Item_tag_offers_delete_only_when_bound_and_shows_the_items_summary_without_content()
	{
		await using var ctx = await Started();
		var country = new CountryModel { Code = "NZ", Name = "New Zealand" };
		CountryModel? deleted = null;

		var plain = ctx.Render<ItemTag<CountryModel>>(p => p.Add(x => x.Item, country));
		// Binding OnDelete adds a delete button, and ChildContent replaces the default "(code)
		// name" summary.
		var bound = ctx.Render<ItemTag<CountryModel>>(p => p.Add(x => x.Item, country).Add(x => x.OnDelete, c => deleted = c).Add(x => x.ChildContent, c => $"<b>{c.Code}</b>"));
		bound.Find("button.delete").Click();

		Assert.Empty(plain.FindAll("button.delete"));
		Assert.Equal("(NZ) New Zealand", plain.Find("item-tag").TextContent);
		Assert.Equal("NZ", bound.Find("item-tag b").TextContent);
		Assert.Same(country, deleted);
	}

	[Fact]
	public async Task Dropdown_opens_its_options_a_tooltip_needs_a_message_and_the_page_loader_spins()
	{
		await using var ctx = await Started();
		var shown = 0;
		var dropdown = ctx.Render<Dropdown>(p => p.Add(x => x.DropdownSelected, "<span>chosen</span>").Add(x => x.DropdownOptions, "<i>option</i>")
			.Add(x => x.OnContentShown, () => shown++).AddUnmatched("class", "wide"));
		// A message of only whitespace counts as no message, so hovering shows no tooltip.
		var blank = ctx.Render<WithToolTip>(p => p.Add(x => x.Message, " ").AddChildContent("<b>x</b>"));

		dropdown.Find("popup-trigger").Click();
		blank.Find("popup-control").MouseEnter();

		Assert.Equal(("wide", "option", 1), (dropdown.Find("dropdown").ClassName, dropdown.Find("dropdown-options").TextContent, shown));
		// Opening the dropdown marks its indicator as opened and raises OnContentShown once.
		Assert.True(dropdown.Find("dropdown-indicator").HasAttribute("opened"));
		Assert.Empty(blank.FindAll("tooltip"));
		Assert.NotEmpty(ctx.Render<PageLoader>().FindAll("page-loader loading-spinner spinner"));
	}

	[Fact]
	public async Task Selects_clear_a_removed_choice_and_take_a_choice_after_the_parent_passes_no_list_again()
	{
		await using var ctx = await Started();
		string? value = "b";
		List<string>? chosen = null;
		// The single select's template renders the chosen value with a remove button. Removing it
		// sets the bound value to null.
		var single = ctx.Render<DropdownSelect<string>>(p => p.Add(x => x.Options, ["a", "b"]).Add(x => x.Value, value).Add(x => x.ValueChanged, v => value = v)
			.Add<DropdownSelectChosenOptions<string>, string>(x => x.SelectedItemTemplate, item => c => c.Add(x => x.ChosenOptions, [item])));
		var multi = ctx.Render<DropdownMultiSelect<string>>(p => p.Add(x => x.Options, ["a", "b"]).Add(x => x.ChosenOptionsChanged, c => chosen = c));

		single.Find("button.remove-option").Click();
		// Passing null for the chosen list and then picking the second option reports a list with
		// just that option.
		multi.Render(p => p.Add(x => x.ChosenOptions, null));
		multi.Find("popup-trigger").Click();
		multi.FindAll("select-option")[1].Click();

		Assert.Null(value);
		Assert.Equal(["b"], chosen);
	}

	[Theory]
	[InlineData(1, "Previous(d) 1* 2 3 4 5 6 … 10 Next", 2)]
	[InlineData(5, "Previous 1 … 3 4 5* 6 7 … 10 Next", 6)]
	[InlineData(10, "Previous 1 … 5 6 7 8 9 10* Next(d)", null)]
	public async Task Paginator_shows_the_pages_around_the_current_one_and_moves_on(int current, string buttons, int? next)
	{
		await using var ctx = await Started();
		int? changed = null;
		var cut = ctx.Render<Paginator>(p => p.Add(x => x.TotalPages, 10).Add(x => x.CurrentPage, current).Add(x => x.CurrentPageChanged, page => changed = page));

		// Italic children are the gaps and all other children are buttons, which are rendered with
		// their text and markers.
		Assert.Equal(buttons, string.Join(" ", cut.Find("paginator").Children.Select(b => b.TagName == "I" ? "…"
			: b.TextContent + (b.ClassName!.Contains("current") ? "*" : "") + (b.HasAttribute("disabled") ? "(d)" : ""))));
		cut.Find("button.next").Click();
		// On the last page Next is disabled, so the callback never runs and changed stays null.
		Assert.Equal(next, changed);
	}

	[Fact]
	public async Task Search_bar_reports_the_text_once_committed()
	{
		await using var ctx = await Started();
		string? searched = null;
		// With WithButton false no button is rendered, and a change event on the input commits the
		// text to SearchValueChanged.
		var cut = ctx.Render<SearchBar>(p => p.Add(x => x.SearchValueChanged, text => searched = text).Add(x => x.WithButton, false));

		cut.Find("input").Change("ada");

		Assert.Equal("ada", searched);
		Assert.Empty(cut.FindAll("button"));
	}
}
