/*
 * Checks that the generic EditorFor, DisplayFor and SummaryFor components resolve to the right
 * concrete component for each property type, then drives every editor family on the widget update
 * page from end to end. Most tests follow one path. Update renders the app at Cog's update page,
 * the test changes fields, and SaveAndDisplay saves, waits for the list, opens Cog's display page
 * and returns a function that reads each field's shown text. Shown and Choose build CSS selectors
 * from the field's class name, so they depend on the form-field markup. The last few tests render
 * single components with values of their own instead of the whole app.
 */
using System.Text.RegularExpressions;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Torrivo.Web.Shared.Models.Avatars;
using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.RichText;
using Torrivo.Web.Shared.Models.Tags;
using Torrivo.Web.Shared.Models.Users;
using Torrivo.Web.UI.Components.Forms;
using Torrivo.Web.UI.Components.Forms.Config;
using Torrivo.Web.UI.Components.Forms.DisplayFor;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Torrivo.Web.UI.Components.Forms.EditorFor.ThemePalette;
using Torrivo.Web.UI.Components.Forms.EntitySelect;
using Torrivo.Web.UI.Components.Forms.SummaryFor;
using Torrivo.Web.UI.Host.Widgets;
using Torrivo.Web.UI.Services.HtmlEditor;
using Torrivo.Web.UI.Services.HtmlEditor.Quill;
using Xunit;

namespace Torrivo.Web.UI.Tests;

/// <summary>
/// The form editors: which component each property type gets, and each editor family on the
/// widget Cog's update page, saved and read back on its display page; fields and editors that the
/// widget does not reach are rendered on their own.
/// </summary>
public class FormEditorTests
{
	/// <summary>
	/// Id of the widget whose update and display pages the end-to-end tests use. Each test edits
	/// and reads back this same record in its own new context.
	/// </summary>
	private const string Cog = "6d1f6c2a-0006-4a00-9000-000000000003";

	/// <summary>
	/// RenderAppAt runs the setup actions first. Waiting for the name input keeps later Find calls
	/// from running before the form's fields exist.
	/// </summary>
	private static async Task<IRenderedComponent<TorrivoApp>> Update(TorrivoTestContext ctx)
	{
		var app = await ctx.RenderAppAt($"/widget/update/{Cog}");
		app.WaitForElement("torrivo-page.br-update form-field.name input");
		return app;
	}

	/// <summary>
	/// Saves, opens Cog's display page and gives a field's shown text (white space collapsed).
	/// </summary>
	private static Func<string, string> SaveAndDisplay(TorrivoTestContext ctx, IRenderedComponent<TorrivoApp> app)
	{
		var navigation = ctx.Services.GetRequiredService<NavigationManager>();
		// Saving ends on the widget list. Waiting for that address makes sure the save has
		// finished before the display page reads the record back.
		app.Find("button.update-item").Click();
		app.WaitForAssertion(() => Assert.EndsWith("/widget/list", navigation.Uri));
		// Navigation goes through the same NavigationManager, so the app that is already rendered
		// switches to the display page.
		navigation.NavigateTo($"/widget/display/{Cog}");
		app.WaitForElement("torrivo-page.br-display form-field.name");
		// The returned function looks the field up each time it is called and collapses runs of
		// white space to one space. Text in adjacent elements with no white space between them
		// still runs together, as in "From 10To 30".
		return field => Regex.Replace(Shown(app, field).TextContent, @"\s+", " ").Trim();
	}

	/// <summary>
	/// The child combinators match only the display-for directly inside the page's top-level field.
	/// A nested form-field inside a composite display, such as the range or badge, is never picked
	/// instead.
	/// </summary>
	private static AngleSharp.Dom.IElement Shown(IRenderedComponent<TorrivoApp> app, string field)
		=> app.Find($"torrivo-page.br-display content > display-for > form-field.{field} > display-for");

	/// <summary>
	/// Opens the field's popup once, then clicks each named option in order. Options are matched by
	/// their trimmed text, and Single fails on no match or on several.
	/// </summary>
	private static void Choose(IRenderedComponent<TorrivoApp> app, string field, params string[] options)
	{
		app.Find($"form-field.{field} popup-trigger").Click();
		foreach (var option in options)
		{
			// The wait retries until the option is there, since options can render after the popup
			// opens or after the previous pick.
			app.WaitForAssertion(() => app.FindAll($"form-field.{field} select-option").Single(o => o.TextContent.Trim() == option).Click());
		}
	}

	[Fact]
	public async Task Each_property_type_gets_its_editor_display_and_summary_and_configured_properties_their_own_editor()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		var activator = ctx.Services.GetRequiredService<IComponentActivator>();
		// Closes the open generic over the property type and asks the registered activator for an
		// instance. The activator decides which concrete component comes back, for example
		// EditorForNumber<int> for EditorFor<int>.
		void Chosen(Type generic, Type property, Type component) => Assert.Equal(component, activator.CreateInstance(generic.MakeGenericType(property)).GetType());

		foreach (var (property, editor) in new Dictionary<Type, Type>
		{
			[typeof(string)] = typeof(EditorForString), [typeof(int)] = typeof(EditorForNumber<int>), [typeof(decimal?)] = typeof(EditorForNumber<decimal?>),
			[typeof(DateTime)] = typeof(EditorForDate), [typeof(DateTime?)] = typeof(EditorForNullableDate),
			[typeof(bool)] = typeof(EditorForBool), [typeof(bool?)] = typeof(EditorForNullableBool),
			[typeof(WidgetSize)] = typeof(EditorForEnum<WidgetSize>), [typeof(List<WidgetSize>)] = typeof(EditorForEnumList<WidgetSize>),
			[typeof(RangeModel<int>)] = typeof(EditorForRange<int>), [typeof(TagModel)] = typeof(EditorForTag),
			[typeof(ImageSummaryModel)] = typeof(EditorForImage), [typeof(DocumentSummaryModel)] = typeof(EditorForDocument),
			[typeof(List<DocumentSummaryModel>)] = typeof(EditorForDocumentList), [typeof(HtmlFragmentModel)] = typeof(EditorForHtmlFragment),
			[typeof(AvatarEditRetrieveModel)] = typeof(EditorForAvatar), [typeof(List<ApplicationRoleSummaryModel>)] = typeof(EditorForApplicationRoleSelect),
			[typeof(Supplier)] = typeof(SelectForEntityModel<Supplier, KeywordsFilterModel>),
			[typeof(List<Supplier>)] = typeof(SelectForEntityModelList<Supplier, KeywordsFilterModel>),
			[typeof(List<WidgetPart>)] = typeof(EditorForDefault<List<WidgetPart>>),
		})
		{
			// A type with no dedicated editor, such as List<WidgetPart>, must fall back to
			// EditorForDefault rather than fail.
			Chosen(typeof(EditorFor<>), property, editor);
		}
		foreach (var (property, display) in new Dictionary<Type, Type>
		{
			[typeof(bool)] = typeof(DisplayForBool), [typeof(RangeModel<int>)] = typeof(DisplayForRange<int>), [typeof(TagModel)] = typeof(DisplayForTag),
			[typeof(ImageSummaryModel)] = typeof(DisplayForImage), [typeof(DocumentSummaryModel)] = typeof(DisplayForDocument),
			[typeof(HtmlFragmentModel)] = typeof(DisplayForHtmlFragment), [typeof(Widget)] = typeof(DisplayForDefault<Widget>),
		})
		{
			Chosen(typeof(DisplayFor<>), property, display);
		}
		foreach (var (property, summary) in new Dictionary<Type, Type>
		{
			[typeof(DateTime)] = typeof(SummaryForDateTime), [typeof(List<WidgetSize>)] = typeof(SummaryForEnumList<WidgetSize>),
			[typeof(RangeModel<int>)] = typeof(SummaryForRangeFilter<int>), [typeof(TagSummaryModel)] = typeof(SummaryForTag), [typeof(Supplier)] = typeof(SummaryForDefault<Supplier>),
		})
		{
			Chosen(typeof(SummaryFor<>), property, summary);
		}

		// Per-property metadata can choose an editor apart from the type. Colour and Icon report
		// their own components, while Description, a plain string, reports EditorFor<string>.
		var metadata = ctx.Services.GetRequiredService<PropertyComponentMetadataProvider>();
		Assert.Equal([typeof(EditorForColor), typeof(EditorForIcon), typeof(EditorFor<string>)],
			new[] { nameof(Widget.Colour), nameof(Widget.Icon), nameof(Widget.Description) }.Select(p => metadata.GetPropertyComponentMetadata(typeof(Widget).GetProperty(p)!).EditorMetadata.ComponentType));
	}

	[Fact]
	public async Task Text_number_date_and_bool_editors_save_their_values_and_a_bad_number_shows_its_message()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Update(ctx);

		// 5000 lies outside 0 to 1000, so the range message appears. The change to 8 must remove
		// the validation-for element entirely, not just empty it.
		app.Find("form-field.quantity input").Change("5000");
		Assert.Equal("The field Quantity must be between 0 and 1000.", app.Find("form-field.quantity validation-for").TextContent);
		app.Find("form-field.quantity input").Change("8");
		Assert.Empty(app.FindAll("form-field.quantity validation-for"));
		app.Find("form-field.description input").Change("Brass gear");
		app.Find("form-field.made input").Change("2024-05-06");
		// Setting and then clearing the nullable date checks that the clear reaches the model, so
		// inspected shows as empty after saving.
		app.Find("form-field.inspected input").Change("2024-06-07");
		app.Find("form-field.inspected input").Change("");
		app.Find("form-field.in-stock input").Change(true);

		var shown = SaveAndDisplay(ctx, app);
		// The made date is compared with DateTime.ToString, so the expected text follows the
		// current culture's format.
		Assert.Equal(["Brass gear", "8", new DateTime(2024, 5, 6).ToString(), ""], new[] { "description", "quantity", "made", "inspected" }.Select(shown));
		// The bool display renders a checkbox, so its value is read from the checked attribute
		// instead of from text.
		Assert.True(Shown(app, "in-stock").QuerySelector("input")!.HasAttribute("checked"));
	}

	[Fact]
	public async Task Choice_editors_and_entity_selects_save_the_chosen_values()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Update(ctx);

		// fragile is a nullable bool picked from a popup list. size is an enum shown as radio
		// buttons, and the third button is the one saved and shown as "Large".
		Choose(app, "fragile", "True");
		app.FindAll("form-field.size input[type=radio]")[2].Change(true);
		Choose(app, "sizes-offered", "Small", "Large");
		// Roles are toggled by clicking an option element directly, with no popup.
		app.FindAll("form-field.roles .options .role").Single(r => r.TextContent.Contains("Editor")).Click();
		Choose(app, "supplier", "Brassworks");
		Choose(app, "stockists", "Acme Parts", "Cogsmith & Co");

		var shown = SaveAndDisplay(ctx, app);
		// Multi-value displays run their items together once white space is collapsed, hence
		// "SmallLarge". The single entity display includes its property label, hence the "Name"
		// prefix.
		Assert.Equal(["True", "Large", "SmallLarge", "Editor", "NameBrassworks", "Acme PartsCogsmith & Co"],
			new[] { "fragile", "size", "sizes-offered", "roles", "supplier", "stockists" }.Select(shown));
	}

	[Fact]
	public async Task Range_tag_colour_icon_inline_list_and_avatar_editors_save_their_values()
	{
		await using var ctx = new TorrivoTestContext();
		var app = await Update(ctx);

		// The range editor takes bounds only once its use-range switch is on. The first text input
		// is the lower bound and the second the upper bound.
		app.Find("form-field.temperature form-field.use-range input").Change(true);
		app.FindAll("form-field.temperature input[type=text]")[0].Change("10");
		app.FindAll("form-field.temperature input[type=text]")[1].Change("30");
		app.Find("form-field.tag input[type=text]").Change("Hot");
		app.Find("form-field.tag input[type=color]").Change("#ff0000");
		// The swatch titled Blue saves its web code, which the display shows as #1e88e5.
		app.Find("form-field.colour swatch[title=Blue]").Click();
		// Icon options are waited for before the click, since they may not be rendered at once.
		app.WaitForElement("form-field.icon icon[title=anchor]").Click();
		// The button in the parts field adds an inline list item, which is then filled in.
		app.Find("form-field.parts button span").Click();
		app.Find("form-field.parts inline-list-item input").Change("Spring");
		// The badge editor opens a popup holding both an icon picker and colour swatches.
		app.Find("form-field.badge popup-trigger").Click();
		app.WaitForElement("form-field.badge icon[title=gear]").Click();
		app.Find("form-field.badge swatch[title=Green]").Click();

		var shown = SaveAndDisplay(ctx, app);
		Assert.Equal(["From 10To 30", "Hot", "#1e88e5", "fa-solid fa-anchor", "Spring"], new[] { "temperature", "tag", "colour", "icon", "parts" }.Select(shown));
		// The tag's colour shows as the display element's background, not as text.
		Assert.Contains("background-color: #ff0000", Shown(app, "tag").GetAttribute("style"));
		// The badge display runs its labels and values together, so these checks look for
		// substrings.
		Assert.Contains("TypeIcon", shown("badge"));
		Assert.Contains("Iconfa-solid fa-gearColour Web Code#43a047", shown("badge"));
	}

	[Fact]
	public async Task Document_image_and_html_editors_save_what_is_uploaded_and_written()
	{
		await using var ctx = new TorrivoTestContext();
		// The Quill module is matched by path prefix because its address carries a version query.
		var quill = ctx.JSInterop.SetupModule(i => i.Arguments[0] is string path && path.StartsWith("/Torrivo/lib/Quill/quill_interop.js?v="), false);
		var app = await Update(ctx);

		// Drawings, manual, photo: each single upload gives way to its document once done.
		app.FindComponents<InputFile>()[2].UploadFiles(InputFileContent.CreateFromText("A", "a.txt"), InputFileContent.CreateFromText("B", "b.txt"));
		// Input file 2 is drawings, 1 is manual and 0 is photo. Each wait holds until that upload
		// has turned into its document.
		app.WaitForAssertion(() => Assert.Equal(2, app.FindAll("form-field.drawings document-list-item").Count));
		app.FindComponents<InputFile>()[1].UploadFiles(InputFileContent.CreateFromText("How to", "manual.txt"));
		app.WaitForElement("form-field.manual button.download");
		app.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromBinary([137, 80, 78, 71], "dot.png", contentType: "image/png"));
		app.WaitForElement("form-field.photo img");
		// createHtmlEditor receives a .NET object reference as its second argument. Calling
		// OnContentChanged on it acts as the editor reporting an edit.
		var callbacks = (DotNetObjectReference<BaseJSHtmlEditorWrapper<QuillOptions>>)quill.Invocations["createHtmlEditor"].Single().Arguments[1]!;
		// InvokeAsync runs the callback on the renderer's dispatcher, as a call from the script
		// would.
		await app.InvokeAsync(() => callbacks.Value.OnContentChanged("<p>Handle with care</p>", []));

		var shown = SaveAndDisplay(ctx, app);
		// Each uploaded drawing shows as its own summary-for, so two uploads give two.
		Assert.Equal(2, Shown(app, "drawings").QuerySelectorAll("summary-for").Length);
		Assert.Equal("Download", shown("manual"));
		Assert.NotNull(Shown(app, "photo").QuerySelector("document-preview img"));
		Assert.Equal("<p>Handle with care</p>", Shown(app, "notes").QuerySelector("div.ql-editor")!.InnerHtml);
	}

	[Fact]
	public async Task A_property_field_without_a_receiver_keeps_what_is_typed()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		var widget = new Widget { Description = "Gear" };
		// The field gets an Owner and a Property but no change callback. The typed text must still
		// be written into the owner's property and stay in the input.
		var field = ctx.Render<FormFieldForProperty>(p => p.Add(x => x.Owner, widget).Add(x => x.Property, typeof(Widget).GetProperty(nameof(Widget.Description))!));

		field.Find("input").Change("Brass gear");

		Assert.Equal(("Brass gear", "Brass gear"), (widget.Description, field.Find("input").GetAttribute("value")));
	}

	[Fact]
	public async Task The_default_editor_edits_the_items_of_a_text_array_in_place()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		string[] parts = ["Spring"];
		// No ValueChanged is bound, so the new text can reach parts only if the editor writes into
		// the array it was given.
		var field = ctx.Render<FormFieldFor<string[]>>(p => p.Add(x => x.Value, parts));

		field.Find("inline-list-item input").Change("Coil");

		Assert.Equal(["Coil"], parts);
	}

	[Fact]
	public async Task A_time_only_date_editor_hands_on_a_cleared_time()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		DateTime? inspected = new DateTime(2024, 6, 7, 8, 30, 0);
		// With WithDate off, only the time input is shown. Clearing it must pass null on through
		// ValueChanged.
		var editor = ctx.Render<EditorForNullableDate>(p => p.Add(x => x.WithDate, false).Add(x => x.WithTime, true)
			.Add(x => x.Value, inspected).Add(x => x.ValueChanged, value => inspected = value));

		editor.Find("input[type=time]").Change("");

		Assert.Null(inspected);
	}

	[Fact]
	public async Task The_html_display_shows_nothing_once_its_fragment_is_taken_away()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		var field = ctx.Render<FormFieldFor<HtmlFragmentModel>>(p => p.Add(x => x.ReadOnly, true).Add(x => x.Value, new HtmlFragmentModel { Body = "<p>Oil</p>" }));

		// Re-rendering with a null Value checks that the display drops the earlier body instead of
		// keeping what it last rendered.
		field.Render(p => p.Add(x => x.Value, null!));

		Assert.Empty(field.Find("display-for[type=html-fragment] div").InnerHtml);
	}
}
