/*
 * Turns the editor-neutral HtmlEditorOptions into a FroalaOptions object for the Froala editor.
 * The overrides give the base wrapper the interop script path and the names of its create and init
 * functions. GetOptions maps each enabled flag to a Froala toolbar button name in the order its
 * checks run, so that order becomes the toolbar order. Image, video and file uploads share one
 * upload URL, parameter, size limit and method, and the licence key is read from configuration.
 */
using Torrivo.Networking;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;

namespace Torrivo.Web.UI.Services.HtmlEditor.Froala;

public class FroalaHtmlEditorWrapper : BaseJSHtmlEditorWrapper<FroalaOptions> {
    public override string DisplayClass => "fr-view";

    protected override string InteropLocation {
        get {
            // The assembly version is appended as a query string so the script URL changes with
            // each release; with no version the query value is empty.
            string version = GetType().Assembly.GetName().Version?.ToString() ?? String.Empty;
            return $"/Torrivo/lib/Froala/js/froala_interop.js?v={version}";
        }
    }

    protected override string InteropCreateMethodName => "createFroalaEditor";
    protected override string InteropInitMethodName => "initialiseFroala";

    public override FroalaOptions GetOptions(HtmlEditorOptions options) {
        FroalaOptions froalaOptions = new() {
            PlaceholderText = options.Placeholder,
        };

        string? apiUrl = Config?.GetTorrivoWebUrls()?.ApiBaseUrl;
        // Without an explicit URL the API base URL is prefixed; if Config or its ApiBaseUrl is
        // null, the result is the relative path /api/document/uploadHtmlFile.
        string uploadUrl = options.DocumentUploadUrl ?? $"{apiUrl}/api/document/uploadHtmlFile";


        // A missing button set falls back to defaults, and each flag below is compared with true,
        // so only an explicit true adds a button.
        HtmlEditorToolbarButtons? buttons = options.Buttons ?? new HtmlEditorToolbarButtons();

        froalaOptions.ToolbarButtons = [];

        if (buttons.UndoRedo == true) {
            froalaOptions.ToolbarButtons.Add("undo");
            froalaOptions.ToolbarButtons.Add("redo");
        }

        if (buttons.BasicTextFormatting == true || buttons.Bold == true || buttons.Italic == true || buttons.Underline == true || buttons.Strike == true) {
            // BasicTextFormatting turns on all four buttons, while each single flag adds just its
            // own; for example, Bold alone yields only bold.
            if (buttons.BasicTextFormatting == true || buttons.Bold == true) {
                froalaOptions.ToolbarButtons.Add("bold");
            }

            if (buttons.BasicTextFormatting == true || buttons.Italic == true) {
                froalaOptions.ToolbarButtons.Add("italic");
            }

            if (buttons.BasicTextFormatting == true || buttons.Underline == true) {
                froalaOptions.ToolbarButtons.Add("underline");
            }

            if (buttons.BasicTextFormatting == true || buttons.Strike == true) {
                froalaOptions.ToolbarButtons.Add("strikeThrough");
            }
        }

        if (buttons.ScriptTextFormatting == true || buttons.SuperScript == true || buttons.Subscript == true) {
            if (buttons.ScriptTextFormatting == true || buttons.SuperScript == true) {
                froalaOptions.ToolbarButtons.Add("superscript");
            }

            if (buttons.ScriptTextFormatting == true || buttons.Subscript == true) {
                froalaOptions.ToolbarButtons.Add("subscript");
            }
        }

        if (buttons.Indentation == true) {
            froalaOptions.ToolbarButtons.AddRange(["outdent", "indent"]);
        }

        if (buttons.Alignment == true) {
            froalaOptions.ToolbarButtons.Add("align");
        }

        if (buttons.Link == true) {
            froalaOptions.ToolbarButtons.Add("insertLink");
        }

        // List adds both the ordered and the bulleted list buttons; OrderedList or UnorderedList
        // adds only its own.
        if (buttons.List == true || buttons.OrderedList == true) {
            froalaOptions.ToolbarButtons.Add("formatOL");
        }

        if (buttons.List == true || buttons.UnorderedList == true) {
            froalaOptions.ToolbarButtons.Add("formatUL");
        }

        if (buttons.BlockQuote == true) {
            froalaOptions.ToolbarButtons.Add("quote");
        }

        if (buttons.FontFamily == true) {
            froalaOptions.ToolbarButtons.Add("fontFamily");
        }

        if (buttons.Table == true) {
            froalaOptions.ToolbarButtons.Add("insertTable");
        }

        if (buttons.CodeView == true) {
            froalaOptions.ToolbarButtons.Add("html");
        }

        if (buttons.TextColour == true) {
            froalaOptions.ToolbarButtons.Add("textColor");
            // If no colour list is supplied, an empty list is sent.
            froalaOptions.ColorsText = options.TextColours ?? [];
        }

        if (buttons.BackgroundColour == true) {
            froalaOptions.ToolbarButtons.Add("backgroundColor");
            froalaOptions.ColorsBackground = options.BackgroundColours ?? [];
        }

        // The upload switches sit on the options themselves rather than on the button set, and
        // each one also adds its insert button.
        if (options.ImageUpload) {
            froalaOptions.ImageUpload = true;

            froalaOptions.ImageUploadURL = uploadUrl;
            froalaOptions.ImageUploadParam = options.DocumentUploadParam;
            froalaOptions.ImageMaxSize = options.DocumentMaxSize;
            froalaOptions.ImageUploadMethod = options.DocumentUploadMethod;

            froalaOptions.ToolbarButtons.Add("insertImage");
        }

        if (options.VideoUpload) {
            froalaOptions.VideoUpload = true;

            froalaOptions.VideoUploadURL = uploadUrl;
            froalaOptions.VideoUploadParam = options.DocumentUploadParam;
            froalaOptions.VideoMaxSize = options.DocumentMaxSize;
            froalaOptions.VideoUploadMethod = options.DocumentUploadMethod;

            froalaOptions.ToolbarButtons.Add("insertVideo");
        }

        if (options.FileUpload) {
            froalaOptions.FileUpload = true;

            froalaOptions.FileUploadURL = uploadUrl;
            froalaOptions.FileUploadParam = options.DocumentUploadParam;
            froalaOptions.FileMaxSize = options.DocumentMaxSize;
            froalaOptions.FileUploadMethod = options.DocumentUploadMethod;

            froalaOptions.ToolbarButtons.Add("insertFile");
        }

        // Checked after the upload buttons, so the font size button sits after them in the
        // toolbar.
        if (buttons.FontSize == true) {
            froalaOptions.ToolbarButtons.Add("fontSize");
        }

        // Copied only when present; otherwise the empty list created by FroalaOptions stays.
        if (options.AdditionalOptions.Any()) {
            froalaOptions.AdditionalOptions = options.AdditionalOptions.ToList();
        }

        // Null when no configuration is available.
        froalaOptions.Key = Config?.GetValue<String>("FroalaSettings:Licence");

        froalaOptions.PasteDeniedAttrs = options.PasteDeniedAttrs;

        return froalaOptions;
    }
}
