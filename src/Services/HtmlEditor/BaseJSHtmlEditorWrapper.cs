using System;
using System.Collections.Generic;
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Documents;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;

namespace Torrivo.Web.UI.Services.HtmlEditor;

/// <summary>
/// Base for editors driven by a JavaScript module. Subclasses supply the module path and the
/// mapping from HtmlEditorOptions to the options object the script expects.
/// </summary>
public abstract class BaseJSHtmlEditorWrapper<TOptions> : IHtmlEditorWrapper, IAsyncDisposable
{
    /// <summary>
    /// The Lazy imports the module once per wrapper, on first use, and reuses the same task
    /// afterwards. A failed import is cached as a faulted task and is not retried.
    /// </summary>
    private readonly Lazy<Task<IJSObjectReference>> InteropModuleTask;
    private DotNetObjectReference<BaseJSHtmlEditorWrapper<TOptions>>? objRef;

    /// <summary>
    /// This value is passed straight to the JavaScript "import" call.
    /// </summary>
    protected abstract string InteropLocation { get; }
    public abstract string DisplayClass { get; }

    public abstract TOptions GetOptions(HtmlEditorOptions options);

    [Torrivo.DependencyInjection.Inject]
    public IConfiguration? Config { protected get; init; }
    [Torrivo.DependencyInjection.Inject]
    public IJSRuntime? JsRuntime { private get; init; }

    public event EventHandler<HtmlEditorEventArgs>? ContentChanged;
    public event EventHandler<HtmlEditorEventArgs>? Blur;
    public event EventHandler<bool>? UploadingAttachment;

    /// <summary>
    /// These are virtual so that a module exporting differently named functions can still be used.
    /// </summary>
    protected virtual string InteropInitMethodName => "initHtmlEditor";
    protected virtual string InteropCreateMethodName => "createHtmlEditor";

    public BaseJSHtmlEditorWrapper()
    {
        InteropModuleTask = new Lazy<Task<IJSObjectReference>>(async () =>
        {
            // The check sits inside the factory because init properties are assigned after the
            // constructor runs, so JsRuntime is still null during construction.
            if (JsRuntime == null)
            {
                throw new Exception($"{nameof(BaseJSHtmlEditorWrapper<TOptions>)} required an Injected IJSRuntime");
            }
            var currentModule = await JsRuntime.InvokeAsync<IJSObjectReference>("import", InteropLocation);

            return currentModule ?? throw new Exception($"Could not find js module at path '{InteropLocation}'");
        });
    }

    public async Task CreateOrUpdateEditor(ElementReference element, string content, List<DocumentSummaryModel> attachments, HtmlEditorOptions? options = null)
    {
        options ??= new HtmlEditorOptions();

        // The init function runs before every create or update, not only the first time, so the
        // script must tolerate being called repeatedly.
        await InitHtmlEditor();
        await CreateHtmlEditor(element, content, attachments, options);
    }

    protected virtual async Task InitHtmlEditor()
    {
        var module = await InteropModuleTask.Value;
        await module.InvokeAsync<object>(InteropInitMethodName);
    }

    private async Task CreateHtmlEditor(ElementReference element, string content, List<DocumentSummaryModel> attachments, HtmlEditorOptions options)
    {
        // One reference is created and reused, so repeated updates keep calling back into the same
        // .NET instance. It is released in DisposeAsync.
        objRef ??= DotNetObjectReference.Create(this);
        var module = await InteropModuleTask.Value;
        TOptions jsOptions = GetOptions(options);

        // The script's create function receives its arguments in this order: element, callback
        // reference, content, attachments, options. The options are serialized to JSON on the way.
        await module.InvokeAsync<object>(InteropCreateMethodName, element, objRef, content, attachments, jsOptions);
    }

    #region Event Callbacks
    /// <summary>
    /// JavaScript calls these methods by name through the object reference, so renaming them or
    /// changing their parameters breaks the callbacks.
    /// </summary>
    [JSInvokable]
    public void OnContentChanged(string html, List<DocumentSummaryModel> attachments)
    {
        ContentChanged?.Invoke(this, new HtmlEditorEventArgs
        {
            Html = html,
            Attachments = attachments
        });
    }

    [JSInvokable]
    public void OnBlur(string html, List<DocumentSummaryModel> attachments)
    {
        Blur?.Invoke(this, new HtmlEditorEventArgs
        {
            Html = html,
            Attachments = attachments
        });
    }

    [JSInvokable]
    public void OnUploadingAttachment(bool value)
    {
        UploadingAttachment?.Invoke(this, value);
    }
    #endregion Event Callbacks

    /// <summary>
    /// The reference is disposed first so that no further calls from JavaScript reach this
    /// instance.
    /// </summary>
    public virtual async ValueTask DisposeAsync()
    {
        objRef?.Dispose();

        // The module is disposed only if it was ever requested, since reading Value would
        // otherwise start an import just to dispose it. If the import failed, awaiting Value here
        // rethrows that exception.
        if (InteropModuleTask.IsValueCreated)
        {
            var module = await InteropModuleTask.Value;
            await module.DisposeAsync();
        }
    }
}

/// <summary>
/// HTML Editor component ooptions
/// </summary>
public class HtmlEditorOptions
{
    /// <summary>
    /// Enables image uploads in the toolbar
    /// </summary>
    public bool ImageUpload { get; set; } = true;
    /// <summary>
    /// Enables video uploads in the toolbar
    /// </summary>
    public bool VideoUpload { get; set; } = true;
    /// <summary>
    /// Enables file uploads in the toolbar
    /// </summary>
    public bool FileUpload { get; set; } = true;
    /// <summary>
    /// Maximum size of an uploaded document in bytes
    /// </summary>
    public long DocumentMaxSize { get; set; } = 51200000; // 50MB
    /// <summary>
    /// Name of the Http file parameter
    /// </summary>
    public string DocumentUploadParam { get; set; } = "file";
    /// <summary>
    /// Http method to use. Should align witht he endpoint's method
    /// </summary>
    public string DocumentUploadMethod { get; set; } = "POST";
    /// <summary>
    /// Url to use for document uploads
    /// </summary>
    public string? DocumentUploadUrl { get; set; }
    /// <summary>
    /// Background colours available for use in the Editor
    /// </summary>
    public List<string>? BackgroundColours { get; set; }
    /// <summary>
    /// Text colours available for use in the Editor
    /// </summary>
    public List<string>? TextColours { get; set; }
    /// <summary>
    /// Placeholder text that appears if the editor is empty "e.g. Type your text here ..".
    /// </summary>
    public string? Placeholder { get; set; }
    /// <summary>
    /// Font sizes available (in PT) for use in the Editor
    /// </summary>
    public List<int>? FontSizes { get; set; }
    /// <summary>
    /// Font families available for use in the Editor
    /// </summary>
    public Dictionary<string, string>? FontFamilies { get; set; }
    /// <summary>
    /// Toolbar button configuration that can be used to customise the layout and features available to the editor
    /// </summary>
    public HtmlEditorToolbarButtons Buttons { get; set; } = new();
    /// <summary>
    /// Attributes denied on pasted HTML
    /// </summary>
    public List<string> PasteDeniedAttrs { get; set; } = new() { "class", "id", "style" };
    /// <summary>
    /// Additional Options that can be passed in if not covered by the other properties
    /// </summary>
    public Dictionary<string, object> AdditionalOptions { get; set; } = new();
}

/// <summary>
/// Toolbar button configuration that can be used to customise the layout and features available to the editor
/// </summary>
public class HtmlEditorToolbarButtons
{
    /// <summary>
    /// Include Undo,Redo. Default True
    /// </summary>
    public bool UndoRedo { get; set; } = true;
    /// <summary>
    /// Include Bold, Italic, Underline, Strikethrough. Default True
    /// </summary>
    public bool BasicTextFormatting { get; set; } = true;
    /// <summary>
    /// Include Bold. Default False
    /// </summary>
    public bool Bold { get; set; }
    /// <summary>
    /// Include Italic. Default False
    /// </summary>
    public bool Italic { get; set; }
    /// <summary>
    /// Include Underline. Default False
    /// </summary>
    public bool Underline { get; set; }
    /// <summary>
    /// Include Strikethrough. Default False
    /// </summary>
    public bool Strike { get; set; }
    /// <summary>
    /// Include script text formatting. Default True
    /// </summary>
    public bool ScriptTextFormatting { get; set; } = true;
    /// <summary>
    /// Include Subscript. Default False
    /// </summary>
    public bool Subscript { get; set; }
    /// <summary>
    /// Include Superscript. Default False
    /// </summary>
    public bool SuperScript { get; set; }
    /// <summary>
    /// Include Show Link dialog and button . Default True
    /// </summary>
    public bool Link { get; set; } = true;
    /// <summary>
    /// Include Text Alignment Buttons ( Left, Centre, Right, Justify ) Default True
    /// </summary>
    public bool Alignment { get; set; } = true;
    /// <summary>
    /// Include Headings ( H1, H2, H3,P ) Default True
    /// </summary>
    public bool Header { get; set; } = true;
    /// <summary>
    /// Include Text Colour Selection ( Bugs with Code View ) Default false
    /// </summary>
    public bool TextColour { get; set; }
    /// <summary>
    /// Include Background Colour Selection ( Bugs with Code View ) Default false
    /// </summary>
    public bool BackgroundColour { get; set; }
    /// <summary>
    /// Include Ordered and unordered lists. Default true
    /// </summary>
    public bool List { get; set; } = true;
    /// <summary>
    /// Include Outdent and Indent Buttons. Default true
    /// </summary>
    public bool Indentation { get; set; } = true;
    /// <summary>
    /// Include CodeView (Raw Html View) Button Default False
    /// </summary>
    public bool CodeView { get; set; }
    /// <summary>
    /// Include Ordered list. Default false
    /// </summary>
    public bool OrderedList { get; set; }
    /// <summary>
    /// Include Unordered list. Default false
    /// </summary>
    public bool UnorderedList { get; set; }
    /// <summary>
    /// Include Insert Table Button, Row and Column Additions. Default false
    /// </summary>
    public bool Table { get; set; }
    /// <summary>
    /// Inserts and styles a blockquote similar to the head and tail of a quotation mark. Default True
    /// </summary>
    public bool BlockQuote { get; set; } = true;
    /// <summary>
    /// Button to select a font. Default False
    /// </summary>
    public bool FontFamily { get; set; }
    /// <summary>
    /// Buttons to increase and decrease font size. Default False
    /// </summary>
    public bool FontSize { get; set; }
}

/// <summary>
/// Event arguments containing html content from editor
/// </summary>
public class HtmlEditorEventArgs : EventArgs
{
    public string? Html { get; set; }
    /// <summary>
    /// Starts as an empty list, so handlers see no attachments rather than null unless a caller
    /// assigns null.
    /// </summary>
    public List<DocumentSummaryModel> Attachments { get; set; } = new();
}
