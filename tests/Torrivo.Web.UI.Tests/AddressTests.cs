/*
 * Tests address entry: choosing a Google place in AddressLookup, mapping incomplete or unmatched
 * places to an AddressModel, and the country and state pickers of the generated address editor.
 * Context sets up every test, so the Google module's answers come only from the places passed to
 * it. The UI tests open popups through CSS selectors and wait on asynchronous re-renders with
 * WaitForElement and WaitForAssertion.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.UI.Components.Addresses;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Torrivo.Web.UI.Services.Addresses;
using Torrivo.Web.UI.Services.Addresses.Google;
using Xunit;

namespace Torrivo.Web.UI.Tests;

/// <summary>
/// Address editing through the registrations, with countries and states from the stand-in server
/// and the Google module's answers set up in bunit's JS interop.
/// </summary>
public class AddressTests
{
	private static async Task<TorrivoTestContext> Context(params (string Id, string Description, AddressComponent[] Parts)[] places)
	{
		var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		var google = ctx.JSInterop.SetupModule("./Torrivo/lib/Google/google-places.js");
		// The matcher accepts any arguments, so every search offers all given places whatever the
		// keywords, in the order given.
		google.Setup<Prediction[]>("GetMatchingAddresses", _ => true).SetResult(places.Select(p => new Prediction { place_id = p.Id, description = p.Description }).ToArray());
		foreach (var place in places)
		{
			// Details are matched on the place id argument, so each prediction resolves to its own
			// components.
			google.Setup<PlaceInfo>("GetAddressDetails", place.Id).SetResult(new PlaceInfo { address_components = place.Parts, formatted_address = place.Description });
		}
		return ctx;
	}

	/// <summary>
	/// The short name falls back to the long name, so Part("country", "Atlantis") gives "Atlantis"
	/// for both.
	/// </summary>
	private static AddressComponent Part(string type, string longName, string? shortName = null) => new() { types = [type], long_name = longName, short_name = shortName ?? longName };

	[Fact]
	public async Task Choosing_a_lookup_result_fills_the_address_and_the_manual_editor()
	{
		await using var ctx = await Context(("p2", "100 Collins St, Melbourne VIC 3000, Australia",
			[Part("street_number", "100"), Part("route", "Collins St"), Part("locality", "Melbourne"), Part("administrative_area_level_1", "Victoria", "VIC"), Part("postal_code", "3000"), Part("country", "Australia", "AU")]));
		AddressModel? filled = null;
		var cut = ctx.Render<AddressLookup>(p => p.Add(x => x.Value, new AddressModel()).Add(x => x.ValueChanged, a => filled = a));

		// The lookup sits in a popup, which must be opened before its filter input exists.
		cut.Find(".external popup-trigger").Click();
		cut.Find(".external select-for-filter input").Input("collins");
		cut.WaitForElement(".external select-option").Click();

		cut.WaitForAssertion(() => Assert.Equal("Melbourne", filled?.Suburb));
		Assert.Equal(("100 Collins St", "3000", "Victoria", "Australia"), (filled!.Address1, filled.PostCode, filled.State?.Name, filled.Country?.Name));
		// The parent hands the new model back; the manual panel shows it.
		cut.Render(p => p.Add(x => x.Value, filled));
		Assert.Equal("100 Collins St", cut.Find(".manual editor-for-address input").GetAttribute("value"));
		cut.Find(".external popup-trigger").Click();
		// The footer button switches to the manual panel, which the two hidden-class checks below
		// confirm.
		cut.Find("address-footer button").Click();
		Assert.Contains("hidden", cut.Find(".external").ClassName);
		Assert.DoesNotContain("hidden", cut.Find(".manual").ClassName);
	}

	[Fact]
	public async Task Choosing_a_lookup_result_with_no_address_to_fill_reports_the_error()
	{
		await using var ctx = await Context(("p2", "100 Collins St, Melbourne VIC 3000, Australia", [Part("route", "Collins St")]));
		var cut = ctx.Render<AddressLookup>(p => p.Add(x => x.Value, null));

		cut.Find(".external popup-trigger").Click();
		cut.Find(".external select-for-filter input").Input("collins");

		// With only a route to map, the failure is expected to surface as an
		// InvalidOperationException out of the click.
		Assert.Throws<InvalidOperationException>(() => cut.WaitForElement(".external select-option").Click());
	}

	[Fact]
	public async Task A_lookup_maps_missing_parts_and_an_unknown_country_without_guessing()
	{
		await using var ctx = await Context(("p9", "Route 66, Nowhere", [Part("route", "Route 66"), Part("administrative_area_level_1", "Far Away", "FA"), Part("country", "Atlantis")]),
			("p8", "1 Outback Rd", [Part("administrative_area_level_1", "Far Away", "FA"), Part("country", "Australia", "AU")]));
		var mapper = ctx.Services.GetRequiredService<AddressLookupMapper>();

		var address = await mapper.AddressLookupToAddressModel(new AddressLookupModel { ExternalIdentifier = "p9" });
		var unknownState = await mapper.AddressLookupToAddressModel(new AddressLookupModel { ExternalIdentifier = "p8" });
		var shown = await mapper.AddressModelToAddressLookup(new AddressModel { Address1 = "1 Main St", Suburb = "Springfield" });

		// An unknown country gives no Country and no State, and the state's short name "FA" is
		// kept as StateName rather than guessed.
		Assert.Equal(("Route 66", null, null, "FA"), (address.Address1, address.Country, address.State, address.StateName));
		// The country is known here, but no state of it matches, so only StateName carries the
		// state.
		Assert.Equal(("Australia", null, "FA"), (unknownState.Country?.Name, unknownState.State, unknownState.StateName));
		// Address1 and Suburb are joined with a space to form the name shown in the lookup.
		Assert.Equal("1 Main St Springfield", shown.Name);
	}

	[Fact]
	public async Task Changing_the_country_clears_the_state_and_reloads_the_states_offered()
	{
		await using var ctx = await Context();
		var address = new AddressModel();
		var cut = ctx.Render<EditorFor<AddressModel>>(p => p.Add(x => x.Value, address));
		// Opens the field's popup and returns the option texts, which take the form "(Code) Name".
		string[] Options(string field)
		{
			cut.Find($"form-field.{field} popup-trigger").Click();
			return cut.WaitForElements($"form-field.{field} select-option").Select(o => o.TextContent).ToArray();
		}
		// A choice closes the popup after its closing delay, which may hold up the next click.
		void Choose(string field, string name)
		{
			cut.FindAll($"form-field.{field} select-option").Single(o => o.TextContent.Contains(name)).Click();
			cut.WaitForAssertion(() => Assert.Empty(cut.FindAll($"form-field.{field} popup-content")));
		}

		// With no country the server has no states to offer.
		Assert.Equal(["-"], Options("state"));
		// Clicking the trigger again closes the popup, so the country field starts with no popup
		// open.
		cut.Find("form-field.state popup-trigger").Click();
		cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("form-field.state popup-content")));
		Assert.Contains("(NZ) New Zealand", Options("country"));
		Choose("country", "New Zealand");
		Assert.Equal(["-", "(AUK) Auckland", "(CAN) Canterbury"], Options("state"));
		Choose("state", "Canterbury");
		Assert.Equal("Canterbury", address.State?.Name);

		// Options is called only to open the popup so that Choose can click in it.
		Options("country");
		Choose("country", "United States");
		// Changing the country clears the chosen state, and the states offered are reloaded for
		// the new country.
		Assert.Null(address.State);
		Assert.Equal(["-", "(CA) California", "(NY) New York"], Options("state"));
	}
}
