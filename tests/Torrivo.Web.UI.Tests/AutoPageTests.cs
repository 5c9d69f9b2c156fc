/*
 * Drives the example Widget entity through the auto pages inside a rendered app: listing,
 * filtering, ordering, paging, switching views, inserting, displaying, updating and deleting. Open
 * sets up the context and, when asked, changes the shared ListPageConfig of WidgetListPage. It
 * then navigates, renders TorrivoApp and waits for a selector, so each test starts on a loaded
 * page. Names, Uri and Choose read the listed names and the current address, and pick a dropdown
 * option. The assertions depend on the data served: six widgets, five to a page by default, in
 * name order.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Web.UI.AutoPages.Actions;
using Torrivo.Web.UI.AutoPages.Config;
using Torrivo.Web.UI.AutoPages.ListPage;
using Torrivo.Web.UI.Host.Widgets;
using Torrivo.Web.UI.Utilities;
using Xunit;

namespace Torrivo.Web.UI.Tests;

/// <summary>
/// The host's example entity through the auto pages, on the stand-in server's six widgets (five a page).
/// </summary>
public class AutoPageTests
{
	/// <summary>
	/// Id of the widget that the display test expects to render with the title Cog; it is the third
	/// row of the first page.
	/// </summary>
	private const string Cog = "6d1f6c2a-0006-4a00-9000-000000000003";

	/// <summary>
	/// configure runs after SetupAsync, since the config is resolved from the context's services.
	/// It runs before navigation and render, so the list page reads the changed values on its first
	/// load. waitFor defaults to a list row; tests that open pages without rows pass their own
	/// selector.
	/// </summary>
	private static async Task<IRenderedComponent<TorrivoApp>> Open(TorrivoTestContext ctx, string url, string waitFor = "list-item", Action<ListPageConfig>? configure = null)
	{
		await ctx.SetupAsync();
		configure?.Invoke(ctx.Services.GetRequiredService<ListPageConfig<WidgetListPage>>());
		ctx.Services.GetRequiredService<NavigationManager>().NavigateTo(url);
		var app = ctx.Render<TorrivoApp>();
		app.WaitForElement(waitFor);
		return app;
	}

	/// <summary>
	/// Reads each row's name cell in document order, so the array follows the list's current sort
	/// and page.
	/// </summary>
	private static string[] Names(IRenderedComponent<TorrivoApp> app)
		=> app.FindAll("list-item-property[property=name]").Select(e => e.TextContent).ToArray();

	private static string Uri(TorrivoTestContext ctx) => ctx.Services.GetRequiredService<NavigationManager>().Uri;

	/// <summary>
	/// Opens the dropdown matched by the selector, then clicks the one option whose text matches
	/// exactly. Single throws if no option, or more than one, has that text.
	/// </summary>
	private static void Choose(IRenderedComponent<TorrivoApp> app, string dropdown, string option)
	{
		app.Find($"{dropdown} popup-trigger").Click();
		app.FindAll("select-option").Single(o => o.TextContent == option).Click();
	}

	[Fact]
	public async Task The_main_menu_links_to_the_list_which_shows_the_first_page_with_its_actions()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Open(ctx, "/", "main-menu a[href='/widget/list']");
		Assert.Equal("Widget", app.Find("main-menu a[href='/widget/list']").TextContent.Trim());

		ctx.Services.GetRequiredService<NavigationManager>().NavigateTo("/widget/list");

		// The list loads after the navigation, so the names are awaited. The first page holds five
		// of the six items, in name order.
		app.WaitForAssertion(() => Assert.Equal(["Anchor", "Bracket", "Cog", "Dowel", "Eyelet"], Names(app)));
		// The format is "Results: first - last of total", and the double space is part of the
		// rendered text, so the expected string must keep it.
		Assert.Equal("Results: 1 -  5 of 6", app.Find("list-paginator .results-info").TextContent);
		Assert.Single(app.FindAll("button.create-new"));
		// Each action's last class token names its kind, so the split keeps only that token. The
		// expected order is the order in which the row renders its actions.
		Assert.Equal(["display", "update", "delete"], app.FindAll("list-item")[0].QuerySelectorAll("auto-action").Select(a => a.ClassName!.Split(' ')[^1]));
	}

	[Fact]
	public async Task The_filter_keeps_the_items_matching_the_keywords_and_writes_them_to_the_address()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Open(ctx, "/widget/list");

		app.Find("search-bar input").Change("brass");
		// The input change alone is not applied; submitting the filter form applies it.
		app.Find("list-filter form").Submit();

		app.WaitForAssertion(() => Assert.Equal(["Cog", "Eyelet"], Names(app)));
		// The filter is written to the query string as a filter parameter.
		Assert.Contains("filter=", Uri(ctx));
	}

	[Fact]
	public async Task The_order_select_reorders_the_list_and_only_comparable_columns_are_offered()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Open(ctx, "/widget/list");
		// Only these properties carry the orderable attribute on their header. Tag is not among
		// them, which is why its order option is checked as absent below.
		Assert.Equal(["name", "description", "quantity", "made", "inspected", "in-stock", "fragile", "size", "colour", "icon"],
			app.FindAll("list-items-grid-header-property[orderable]").Select(h => h.GetAttribute("property")));

		app.Find("list-order-select popup-trigger").Click();
		Assert.DoesNotContain("Tag (A-Z)", app.FindAll("select-option").Select(o => o.TextContent));
		app.FindAll("select-option").Single(o => o.TextContent == "Quantity (Z-A)").Click();

		// Under descending quantity the first page shows these five; Flange, the sixth item, falls
		// to page two.
		app.WaitForAssertion(() => Assert.Equal(["Dowel", "Eyelet", "Bracket", "Anchor", "Cog"], Names(app)));
	}

	[Fact]
	public async Task The_paginator_changes_page_and_page_size()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Open(ctx, "/widget/list");

		// Page two of six items at five a page holds only the sixth item, so the results read 6 -
		// 6 of 6.
		app.FindAll("paginator button.page").Single(b => b.TextContent == "2").Click();
		app.WaitForAssertion(() => Assert.Equal(["Flange"], Names(app)));
		Assert.Equal("Results: 6 -  6 of 6", app.Find("list-paginator .results-info").TextContent);

		// At ten a page all six items fit on one page, and the paginator is not rendered at all.
		Choose(app, "list-paginator .page-size", "10");
		app.WaitForAssertion(() => Assert.Equal(6, Names(app).Length));
		Assert.Empty(app.FindAll("list-paginator paginator"));
	}

	[Fact]
	public async Task A_page_address_takes_a_query_value_of_any_type_as_its_text()
	{
		await using var ctx = new TorrivoTestContext();
		var navigation = ctx.Services.GetRequiredService<NavigationManager>();

		// The enum value goes into the address as its name text, so ListItemMode.Card appears as
		// Card.
		navigation.UpdateQueryParameter("view", ListItemMode.Card);

		Assert.EndsWith("?view=Card", navigation.Uri);
	}

	[Fact]
	public async Task The_view_toggle_switches_between_grid_rows_and_titled_cards()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Open(ctx, "/widget/list");
		Assert.Equal("grid", app.Find("list-items").GetAttribute("item-type"));

		// Setting the toggle's input to true switches the items from grid to card.
		app.Find("editor-for[type=list-view-toggle] input").Change(true);

		app.WaitForAssertion(() => Assert.Equal("card", app.Find("list-items").GetAttribute("item-type")));
		// In card mode each item shows its name as an h3 title, and the grid header is gone.
		Assert.Equal("Anchor", app.Find("list-item h3").TextContent);
		Assert.Empty(app.FindAll("list-items-grid-header"));
	}

	[Fact]
	public async Task Create_new_opens_the_insert_page_and_saving_returns_to_the_list_with_the_new_item()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Open(ctx, "/widget/list");

		app.Find("button.create-new").Click();
		// The insert page renders after the navigation, so its name field is awaited before text
		// is entered.
		app.WaitForElement("torrivo-page.br-insert form-field.name input").Change("Gadget");
		// The action component instances are captured before a field change, so the next assert
		// can check that the same instances survive the re-render.
		var actions = app.FindComponents<AutoAction<InsertModelActionContext<Widget>>>().Select(a => a.Instance).ToList();
		app.Find("form-field.quantity input").Change("9");
		// A field change keeps the buttons, so a click that ends an edit reaches the one it began on.
		Assert.Equal(actions, app.FindComponents<AutoAction<InsertModelActionContext<Widget>>>().Select(a => a.Instance));
		app.Find("button.add-item").Click();

		// Saving returns to the list with seven items, so page one reads 1 - 5 of 7 and page two
		// holds Flange and the new Gadget.
		app.WaitForAssertion(() => Assert.Equal("Results: 1 -  5 of 7", app.Find("list-paginator .results-info").TextContent));
		Assert.EndsWith("/widget/list", Uri(ctx));
		app.FindAll("paginator button.page").Single(b => b.TextContent == "2").Click();
		app.WaitForAssertion(() => Assert.Equal(["Flange", "Gadget"], Names(app)));
	}

	[Fact]
	public async Task An_empty_required_field_shows_its_message_and_saves_nothing()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Open(ctx, "/widget/insert", "torrivo-page.br-insert input");

		// Submitting with an empty name raises the required-field message, and the page stays on
		// the insert address.
		app.Find("button.add-item").Click();

		app.WaitForAssertion(() => Assert.Contains("The Name field is required.", app.Find("torrivo-page.br-insert").TextContent));
		Assert.EndsWith("/widget/insert", Uri(ctx));
		ctx.Services.GetRequiredService<NavigationManager>().NavigateTo("/widget/list");
		// Back on the list the total is still six, which shows that nothing was saved.
		app.WaitForAssertion(() => Assert.Equal("Results: 1 -  5 of 6", app.Find("list-paginator .results-info").TextContent));
	}

	[Fact]
	public async Task Clicking_a_row_displays_its_item_and_List_goes_back()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Open(ctx, "/widget/list");

		// Clicking the row itself, not one of its buttons, opens the display page for that row;
		// index 2 is Cog.
		app.FindAll("list-item")[2].Click();

		app.WaitForAssertion(() => Assert.Equal("Cog", app.Find("torrivo-page.br-display h1").TextContent));
		Assert.EndsWith($"/widget/display/{Cog}", Uri(ctx));
		Assert.Contains("Small brass gear", app.Find("torrivo-page.br-display content").TextContent);
		app.Find("button.list").Click();
		// The List button returns to the list, which is awaited by waiting for its rows.
		app.WaitForElement("list-item");
	}

	[Fact]
	public async Task Edit_on_the_display_page_opens_the_update_page_which_saves_a_change()
	{
		await using var ctx = new TorrivoTestContext();
		// Opens directly on the display page and waits for the edit button, since there are no
		// list rows there.
		var app = await Open(ctx, $"/widget/display/{Cog}", "button.edit");

		app.Find("button.edit").Click();
		app.WaitForElement("torrivo-page.br-update form-field.quantity input");
		// The reused page loads the record that a new address names.
		ctx.Services.GetRequiredService<NavigationManager>().NavigateTo("/widget/update/6d1f6c2a-0006-4a00-9000-000000000004");
		app.WaitForAssertion(() => Assert.Equal("Dowel", app.Find("torrivo-page.br-update form-field.name input").GetAttribute("value")));
		// Navigating back to Cog checks that the page switches records a second time before the
		// edit is made.
		ctx.Services.GetRequiredService<NavigationManager>().NavigateTo($"/widget/update/{Cog}");
		app.WaitForAssertion(() => Assert.Equal("Cog", app.Find("torrivo-page.br-update form-field.name input").GetAttribute("value")));
		app.Find("torrivo-page.br-update form-field.quantity input").Change("70");
		app.Find("button.update-item").Click();

		// After the update the list is in name order again, so Cog is still the third row and
		// shows the saved quantity of 70.
		app.WaitForAssertion(() => Assert.Equal("70", app.FindAll("list-item")[2].QuerySelector("list-item-property[property=quantity]")!.TextContent));
		Assert.EndsWith("/widget/list", Uri(ctx));
	}

	[Fact]
	public async Task Delete_asks_first_and_removes_the_item_only_when_confirmed()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Open(ctx, "/widget/list");

		// This is the delete button of the third row, Cog. Denying the prompt must close it and
		// leave Cog in the list.
		app.FindAll("list-item")[2].QuerySelector("button.delete")!.Click();
		app.WaitForElement("confirmation-prompt button.deny").Click();
		app.WaitForAssertion(() => Assert.Empty(app.FindAll("confirmation-prompt")));
		Assert.Contains("Cog", Names(app));

		app.FindAll("list-item")[2].QuerySelector("button.delete")!.Click();
		app.WaitForElement("confirmation-prompt button.confirm").Click();
		// Confirming removes Cog, and Flange moves up from page two to fill page one.
		app.WaitForAssertion(() => Assert.Equal(["Anchor", "Bracket", "Dowel", "Eyelet", "Flange"], Names(app)));
	}

	[Fact]
	public async Task With_UseModalDisplay_display_opens_in_a_modal_over_the_list_that_ends_when_its_page_navigates()
	{
		await using var ctx = new TorrivoTestContext();
		// UseModalDisplay is set through Open's configure, so the list already uses it when it
		// first loads.
		var app = await Open(ctx, "/widget/list", configure: config => config.UseModalDisplay = true);

		app.FindAll("list-item")[2].QuerySelector("button.display")!.Click();

		app.WaitForAssertion(() => Assert.Equal("Cog", app.Find(".blazored-modal torrivo-page.br-display h1").TextContent));
		Assert.Equal("Widget", app.Find(".blazored-modal .modal-title").TextContent);
		// The display page renders inside the modal while the address stays on the list, with the
		// entity name as the modal title.
		Assert.EndsWith("/widget/list", Uri(ctx));

		// List moves the page on, which ends the modal.
		app.Find(".blazored-modal button.list").Click();
		app.WaitForAssertion(() => Assert.Empty(app.FindAll(".blazored-modal")));
	}

	[Fact]
	public async Task Without_a_page_size_or_size_options_the_list_shows_25_a_page_and_no_size_select()
	{
		await using var ctx = new TorrivoTestContext();
		// A page size of 0 with no size options makes the list fall back to 25 a page. All six
		// items therefore show, and no size select is rendered.
		var app = await Open(ctx, "/widget/list", configure: config => (config.PageSize, config.PageSizeOptions) = (0, null));

		Assert.Equal(6, Names(app).Length);
		Assert.Empty(app.FindAll("list-paginator .page-size"));
	}
}
