/*
 * Renders the generic HTML fragment editor against a mocked Quill script module and checks both
 * directions of the binding. The first body must reach the script's createHtmlEditor call, and
 * content reported back through the .NET callback reference must come out through ValueChanged.
 */
using Bunit;
using Microsoft.JSInterop;
using Torrivo.Web.Shared.Models.RichText;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Torrivo.Web.UI.Services.HtmlEditor;
using Torrivo.Web.UI.Services.HtmlEditor.Quill;
using Xunit;

namespace Torrivo.Web.UI.Tests;

/// <summary>
/// The HTML fragment editor, through the registered Quill wrapper and its script module.
/// </summary>
public class HtmlEditorTests
{
	[Fact]
	public async Task Html_fragment_editor_creates_the_quill_editor_and_binds_its_changes()
	{
		await using var ctx = new TorrivoTestContext();
		await ctx.SetupAsync();
		// The module is matched by path prefix because its address carries a version query.
		var module = ctx.JSInterop.SetupModule(i => i.Arguments[0] is string path && path.StartsWith("/Torrivo/lib/Quill/quill_interop.js?v="), false);
		HtmlFragmentModel? bound = null;

		var editor = ctx.Render<EditorFor<HtmlFragmentModel>>(p => p
			.Add(e => e.Value, new HtmlFragmentModel { Body = "<p>Hello</p>" })
			.Add(e => e.ValueChanged, v => bound = v));

		Assert.IsType<EditorForHtmlFragment>(editor.Instance);
		// initHtmlEditor must run, and createHtmlEditor gets the body as its third argument and
		// the options as its fifth. Those options must carry an attachment uploader module.
		module.VerifyInvoke("initHtmlEditor");
		var create = module.VerifyInvoke("createHtmlEditor");
		Assert.Equal("<p>Hello</p>", create.Arguments[2]);
		Assert.NotNull(((QuillOptions)create.Arguments[4]!).Modules?.AttachmentUploader);

		var callbacks = (DotNetObjectReference<BaseJSHtmlEditorWrapper<QuillOptions>>)create.Arguments[1]!;
		// Reporting new content through the callback object must hand a model with that body to
		// the bound ValueChanged.
		await editor.InvokeAsync(() => callbacks.Value.OnContentChanged("<p>Hello there</p>", []));
		Assert.Equal("<p>Hello there</p>", bound?.Body);
	}
}
