/*
 * Tests the canvas component and the scroll-visibility loader against JS modules set up in bunit's
 * interop. The canvas tests script replies for the bounding rect and the base64 image, stroke the
 * canvas with mouse events and read the arguments passed to draw. SlowImport wraps the runtime so
 * that every JS call waits on a task, which imitates a module import that answers late. The scroll
 * tests call the loader's enter and exit handlers directly and check the callback, the Disable
 * flag and the dispose call. They also check that the infinite scroller pages an email data source
 * up to its end.
 */
using System.Drawing;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.Shared.Models.Mailer;
using Torrivo.Web.UI.AutoPages.ListPage;
using Torrivo.Web.UI.Components;
using Torrivo.Web.UI.Components.Canvas;
using Torrivo.Web.UI.Services.DataSource;
using Torrivo.Web.UI.Services.Documents;
using Xunit;

namespace Torrivo.Web.UI.Tests;

/// <summary>
/// The canvas and the scroll loader against their JS modules as set up in bunit's JS interop.
/// </summary>
public class CanvasAndScrollTests
{
	/// <summary>
	/// Path of the module the canvas imports; setups registered on this path answer its calls.
	/// </summary>
	private const string CanvasModule = "./Torrivo/js/torrivo-canvas.js";

	[Fact]
	public async Task Canvas_draws_in_the_chosen_colour_erases_clears_and_uploads_the_image()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		var js = ctx.JSInterop.SetupModule(CanvasModule);
		// The bounds setup is kept, so a later SetResult can move the canvas the way a page scroll
		// would.
		var bounds = js.Setup<RectangleF>("getCanvasBoundingRect", _ => true);
		bounds.SetResult(new RectangleF(10, 20, 300, 200));
		js.Setup<string>("getCanvasBase64", _ => true).SetResult(Convert.ToBase64String([1, 2, 3]));
		DocumentSummaryModel? uploaded = null;
		var changes = 0;
		var cut = ctx.Render<TorrivoCanvas>(p => p.Add(x => x.Width, 300).Add(x => x.Height, 200).Add(x => x.OnChange, () => changes++)
			.AddChildContent<TorrivoCanvasDrawingControls>()
			.AddChildContent<TorrivoCanvasUploader>(u => u.Add(x => x.OnAfterUpload, d => uploaded = d)));
		// Makes one stroke from client point (20,30) to (40,50) and returns the arguments of the
		// last draw call, minus its first argument.
		object?[] Stroke()
		{
			cut.Find("canvas").MouseDown(new MouseEventArgs { ClientX = 20, ClientY = 30 });
			cut.Find("canvas").MouseMove(new MouseEventArgs { ClientX = 40, ClientY = 50 });
			cut.Find("canvas").MouseUp();
			return js.Invocations["draw"].Last().Arguments.Skip(1).ToArray();
		}

		// Default pen: black, width 2, not erasing. The canvas sits at (10,20), so x goes from
		// 20-10 to 40-10, giving 10 and 30, and y from 30-20 to 50-20, giving 10 and 30. The order
		// is start x, end x, start y, end y.
		Assert.Equal([10, 30, 10, 30, "#000000", 2, false], Stroke());
		var red = cut.FindAll("button.colour")[0];
		// The tooltip shows when the pointer enters the button's grandparent element, and its text
		// includes Color's ToString, "Color [Red]".
		red.ParentElement!.ParentElement!.MouseEnter();
		Assert.Equal("Pen colour Color [Red].", cut.Find("tooltip").TextContent);
		red.Click();
		Assert.Equal([10, 30, 10, 30, "#FF0000", 2, false], Stroke());
		cut.Find("button.eraser").Click();
		// The eraser keeps the colour but draws at width 4 with the erase flag set. Picking a
		// colour afterwards ends erasing and restores width 2.
		Assert.Equal([10, 30, 10, 30, "#FF0000", 4, true], Stroke());
		cut.FindAll("button.colour")[2].Click();
		Assert.Equal([10, 30, 10, 30, "#0000FF", 2, false], Stroke());
		// The page scrolls down 100 px, which renders nothing.
		bounds.SetResult(new RectangleF(10, -80, 300, 200));
		// With the top at -80, y becomes 30+80 and 50+80, that is 110 and 130. This shows the
		// stroke uses the new bounds and not ones kept from an earlier call.
		Assert.Equal([10, 30, 110, 130, "#0000FF", 2, false], Stroke());
		var drawn = changes;
		cut.Find("button.clear").Click();
		js.VerifyInvoke("clearCanvas");
		// Clearing calls clearCanvas and counts as one more change.
		Assert.Equal(drawn + 1, changes);

		cut.Find("button.upload").Click();
		cut.WaitForAssertion(() => Assert.NotNull(uploaded));
		// The uploaded summary is read back through the download helper to check the MIME type it
		// was stored with.
		var stored = await ctx.Services.GetRequiredService<IDownloadHelper>().GetDocumentData(uploaded!);
		Assert.Equal("image/png", stored.MimeType);
	}

	[Fact]
	public async Task Canvas_draws_its_saved_image_once_the_module_has_loaded()
	{
		await using var ctx = new TorrivoTestContext();
		var js = ctx.JSInterop.SetupModule(CanvasModule);
		// The import answers only after the first render, as in a browser.
		var import = new TaskCompletionSource();
		// Added before SetupAsync, replacing bunit's runtime with one whose calls all wait on the
		// import task.
		ctx.Services.AddSingleton<IJSRuntime>(new SlowImport(ctx.JSInterop.JSRuntime, import.Task));
		await ctx.SetupAsync();
		const string saved = "data:image/png;base64,AAAA";

		var cut = ctx.Render<TorrivoCanvas>(p => p.Add(x => x.Width, 100).Add(x => x.Height, 50).Add(x => x.CanvasImage, new DocumentSummaryModel { ContentUrl = saved }));
		// While the import is pending, no draw has been asked for.
		Assert.Empty(js.Invocations["drawImageToCanvas"]);
		// Completing the task on the renderer's dispatcher releases the waiting calls, after which
		// the saved image is drawn exactly once.
		await cut.InvokeAsync(import.SetResult);

		cut.WaitForAssertion(() => Assert.Single(js.Invocations["drawImageToCanvas"]));
		Assert.Equal(saved, cut.Find("img").GetAttribute("src"));
	}

	[Fact]
	public async Task Canvas_left_before_its_module_has_loaded_goes_quietly()
	{
		await using var ctx = new TorrivoTestContext();
		// This task never completes, so the import stays pending for the whole test.
		ctx.Services.AddSingleton<IJSRuntime>(new SlowImport(ctx.JSInterop.JSRuntime, new TaskCompletionSource().Task));
		await ctx.SetupAsync();
		ctx.Render<TorrivoCanvas>();

		await ctx.DisposeComponentsAsync();
		// Disposing while the import is still pending must leave the renderer with no unhandled
		// exception.
		Assert.False(ctx.Renderer.UnhandledException.IsCompleted);
	}

	[Fact]
	public async Task Canvas_puts_its_saved_image_on_the_page_before_drawing_it()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		// Drawing waits for the image to load, as in a browser.
		var draw = ctx.JSInterop.SetupModule(CanvasModule).SetupVoid("drawImageToCanvas", _ => true);
		const string saved = "data:image/png;base64,AAAA";

		var cut = ctx.Render<TorrivoCanvas>(p => p.Add(x => x.Width, 100).Add(x => x.Height, 50).Add(x => x.CanvasImage, new DocumentSummaryModel { ContentUrl = saved }));

		// The draw is awaited, and the img element must by then carry the saved data URL as its
		// source.
		cut.WaitForAssertion(() => Assert.Single(draw.Invocations));
		Assert.Equal(saved, cut.Find("img").GetAttribute("src"));
	}

	[Fact]
	public async Task Scroll_loader_reports_entering_the_viewport_unless_disabled_and_lets_go_of_the_module()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		var js = ctx.JSInterop.SetupModule("./Torrivo/js/scroll-visibility-loader.js");
		var entered = 0;
		var cut = ctx.Render<ScrollVisibilityLoader>(p => p.Add(x => x.OnEnterViewport, () => entered++));
		js.VerifyInvoke("init");

		// The first enter calls back. Once Disable is set, an exit and then an enter still update
		// IsInViewport but no longer call back, so entered stays at 1.
		await cut.InvokeAsync(cut.Instance.OnScrollVisibilityLoaderEnterViewport);
		cut.Render(p => p.Add(x => x.Disable, true));
		await cut.InvokeAsync(cut.Instance.OnScrollVisibilityLoaderExitViewport);
		await cut.InvokeAsync(cut.Instance.OnScrollVisibilityLoaderEnterViewport);

		Assert.Equal((1, true), (entered, cut.Instance.IsInViewport));
		await ctx.DisposeComponentsAsync();
		// Disposing the component disposes its JS module.
		js.VerifyInvoke("dispose");
	}

	[Fact]
	public async Task Infinite_scroller_loads_the_next_page_each_time_the_end_comes_into_view_until_the_last()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		ctx.JSInterop.SetupModule("./Torrivo/js/scroll-visibility-loader.js");
		var emails = ctx.Services.GetRequiredService<PageableListDataSource<LoggedEmailSummaryModel, LoggedEmailFilterModel>>();
		// A page size of one makes each load add a single page. It is awaited before rendering, so
		// the scroller starts on a loaded first page.
		await emails.Initialise(pageSize: 1);
		// The scroller receives the data source as a cascading value of the interface type.
		var cut = ctx.Render<CascadingValue<IPageableDataSource>>(p => p.Add(x => x.Value, emails).AddChildContent<ListInfiniteScroller>());
		var loader = cut.FindComponent<ScrollVisibilityLoader>();
		// Each scroll is an exit followed by an enter, so the loader sees the end of the list come
		// into view again.
		async Task Scroll()
		{
			await cut.InvokeAsync(loader.Instance.OnScrollVisibilityLoaderExitViewport);
			await cut.InvokeAsync(loader.Instance.OnScrollVisibilityLoaderEnterViewport);
		}

		await Scroll();
		Assert.True(emails.Items.Count > 1);
		await Scroll();
		Assert.Equal(3, emails.Items.Count);
		// After two scrolls the count stops at three and the scroller disables its loader, because
		// the last page is in.
		Assert.True(loader.Instance.Disable);
	}

	/// <summary>
	/// Forwards each call to the wrapped runtime only after the ready task completes. The overload
	/// with a token drops the token and goes through the same wait.
	/// </summary>
	private class SlowImport(IJSRuntime js, Task ready) : IJSRuntime
	{
		public async ValueTask<TValue> InvokeAsync<TValue>(string identifier, object?[]? args)
		{
			await ready;
			return await js.InvokeAsync<TValue>(identifier, args);
		}

		public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object?[]? args) => InvokeAsync<TValue>(identifier, args);
	}
}
