/*
 * Turns the editor-neutral HtmlEditorOptions into a QuillOptions object for the Quill editor.
 * GetOptions builds three linked pieces. The toolbar is a list of button groups, each group its
 * own inner list. The formats list names every format the editor may keep, so it gains an entry
 * for each toolbar button added. The modules hold the history, HTML-edit and upload settings.
 * Groups are appended in a fixed order (fonts, header, basic text, scripts, lists, quotes,
 * alignment, colours and media), and a group is added only when at least one of its flags is true.
 */
using Torrivo.Networking;
using Microsoft.JSInterop;

namespace Torrivo.Web.UI.Services.HtmlEditor.Quill;

public class QuillHtmlEditorWrapper : BaseJSHtmlEditorWrapper<QuillOptions> {
    public override string DisplayClass => "ql-editor ql-snow";

    protected override string InteropLocation {
        get {
            // The assembly version in the query string makes the script URL change between
            // releases; it is empty when no version is found.
            string version = GetType().Assembly.GetName().Version?.ToString() ?? String.Empty;
            return $"/Torrivo/lib/Quill/quill_interop.js?v={version}";
        }
    }

    public override QuillOptions GetOptions(HtmlEditorOptions options) {
        string? apiUrl = Config?.GetTorrivoWebUrls()?.ApiBaseUrl;
        // Same fallback as the Froala wrapper: with no ApiBaseUrl this becomes the relative path
        // /api/document/uploadHtmlFile.
        string uploadUrl = options.DocumentUploadUrl ?? $"{apiUrl}/api/document/uploadHtmlFile";

        QuillOptions quillOptions = new() { };

        QuillModuleOptions moduleOptions = new QuillModuleOptions();
        QuillToolbarOptions toolbar = new QuillToolbarOptions();
        // The image uploader is configured every time, whether or not image upload is enabled.
        QuillImageUploaderOptions imgUploader = new QuillImageUploaderOptions() {
            DocumentUploadUrl = uploadUrl,
            DocumentUploadParam = options.DocumentUploadParam,
        };
        List<string> formats = [];

        quillOptions.Modules = moduleOptions;
        quillOptions.Formats = formats;
        moduleOptions.Toolbar = toolbar;
        moduleOptions.ImageUploader = imgUploader;
        quillOptions.Placeholder = options.Placeholder;

        if (options.Buttons?.FontSize == true || options.Buttons?.FontFamily == true) {
            List<object> fonts = new List<object>();

            if (options.Buttons?.FontFamily == true) {
                // The font picker takes the keys of FontFamilies; if FontFamilies is null, the
                // font entry is null.
                fonts.Add(new { font = options.FontFamilies?.Keys.ToList() });
                formats.Add("font");
            }

            if (options.Buttons?.FontSize == true) {
                // The false entry gives the picker its unsized default option between small and
                // large.
                fonts.Add(new { size = new object[] { "small", false, "large", "huge" } });
                formats.Add("size");
            }

            toolbar.Add(fonts);
        }

        if (options.Buttons?.UndoRedo == true) {
            // Undo and redo add no toolbar button; they only enable the history module with its
            // default delay and stack size.
            moduleOptions.History = new QuillHistoryOptions();
        }

        if (options.Buttons?.Header == true) {
            toolbar.Add(new List<object>() { new { header = "1" }, new { header = "2" } });
            formats.Add("header");
        }

        // 1. Basic Text Formatting.
        if (options.Buttons?.BasicTextFormatting == true) {
            toolbar.Add(new List<object>() { "bold", "italic", "underline", "strike" });
            formats.AddRange(["italic", "bold", "underline", "strike"]);
        }
        else {
            // 1.1. Individual Formatting Buttons 
            List<object> listOfBasicTextButtons = [];
            List<string> listOfBasicFormats = [];

            // Adds a button and its format together, so the two lists stay in step.
            void AddIfSet(bool? option, string buttonCode) {
                if (option == true) {
                    listOfBasicTextButtons.Add(buttonCode);
                    listOfBasicFormats.Add(buttonCode);
                }
            }

            AddIfSet(options.Buttons?.Bold, "bold");
            AddIfSet(options.Buttons?.Italic, "italic");
            AddIfSet(options.Buttons?.Underline, "underline");
            AddIfSet(options.Buttons?.Strike, "strike");

            // Skipped when no single flag is set, so no empty group reaches the toolbar. For
            // example, Bold and Strike give the group [bold, strike] and the formats bold and
            // strike.
            if (listOfBasicTextButtons.Any()) {
                toolbar.Add(listOfBasicTextButtons);
                formats.AddRange(listOfBasicFormats);
            }
        }

        // 2. Script Formatting
        if (options.Buttons?.ScriptTextFormatting == true || options.Buttons?.SuperScript == true || options.Buttons?.Subscript == true) {
            List<object> sub_super_script = new List<object>();
            if (options.Buttons?.ScriptTextFormatting == true || options.Buttons?.SuperScript == true) {
                sub_super_script.Add(new { script = "super" });
            }

            if (options.Buttons?.ScriptTextFormatting == true || options.Buttons?.Subscript == true) {
                sub_super_script.Add(new { script = "sub" });
            }
            if (sub_super_script.Any()) {
                toolbar.Add(sub_super_script);
                formats.Add("script");
            }
        }

        // 3. List and indentation
        if (options.Buttons?.List == true || options.Buttons?.OrderedList == true || options.Buttons?.UnorderedList == true || options.Buttons?.Indentation == true) {
            List<object> listOption = new();

            if (options.Buttons?.List == true || options.Buttons?.OrderedList == true || options.Buttons?.UnorderedList == true) {
                if (options.Buttons?.List == true || options.Buttons?.OrderedList == true) {
                    listOption.Add(new { list = "ordered" });
                }

                if (options.Buttons?.List == true || options.Buttons?.UnorderedList == true) {
                    listOption.Add(new { list = "bullet" });
                }
            }

            if (options.Buttons?.Indentation == true) {
                // Outdent and indent are the -1 and +1 indent values, and they share a group with
                // the list buttons.
                listOption.Add(new { indent = "-1" });
                listOption.Add(new { indent = "+1" });
            }

            toolbar.Add(listOption);

            if (options.Buttons?.List == true || options.Buttons?.OrderedList == true || options.Buttons?.UnorderedList == true) {
                formats.Add("list");
            }

            if (options.Buttons?.Indentation == true) {
                formats.Add("indent");
            }
        }

        // 4. BlockQuote and CodeBlock
        if (options.Buttons?.BlockQuote == true) {
            // The BlockQuote flag also brings the code-block button.
            toolbar.Add(new List<object>() { "blockquote", "code-block" });
            formats.AddRange(new[] { "blockquote", "code-block" });
        }

        // 5. Alignment
        if (options.Buttons?.Alignment == true) {
            // An empty list for align lets the picker use its built-in alignment options.
            toolbar.Add(new List<object>() { new { align = new List<object>() { } } });
            formats.Add("align");
        }

        // 6. Color
        if (options.Buttons?.TextColour == true || options.Buttons?.BackgroundColour == true) {
            List<Object> listOfColours = [];

            if (options.Buttons?.TextColour == true) {
                listOfColours.Add(new { color = options.TextColours });
                formats.Add("color");
            }

            if (options.Buttons?.BackgroundColour == true) {
                listOfColours.Add(new { background = options.BackgroundColours });
                formats.Add("background");
            }

            // Unlike the Froala wrapper, the colour lists are passed as given, so a null list
            // stays null.
            toolbar.Add(listOfColours);
        }

        // 7. Attachments
        if (options.Buttons?.Link == true || options.ImageUpload || options.VideoUpload || options.FileUpload) {
            List<object> listOfMediaButtons = [];
            if (options.Buttons?.Link == true) {
                listOfMediaButtons.Add("link");
                formats.Add("link");
            }

            if (options.ImageUpload) {
                listOfMediaButtons.Add("image");
                formats.Add("image");
            }

            if (options.VideoUpload) {
                listOfMediaButtons.Add("video");
                formats.Add("video");
            }

            if (options.FileUpload) {
                listOfMediaButtons.Add("attachment");
                formats.Add("attachment");
                // File upload is the only media option that also sets a module, the attachment
                // uploader, using the same URL and parameter as images.
                moduleOptions.AttachmentUploader = new QuillAttachmentUploaderOptions() {
                    DocumentUploadUrl = uploadUrl,
                    DocumentUploadParam = options.DocumentUploadParam,
                };
            }

            toolbar.Add(listOfMediaButtons);
        }

        if (options.Buttons?.CodeView == true) {
            // Code view is a module rather than a toolbar button, and it carries a fixed prompt
            // text.
            moduleOptions.HtmlEditButton = new QuillHtmlEditButtonOptions() { Msg = "Edit HTML here" };
        }

        if (options.AdditionalOptions.Any()) {
            quillOptions.AdditionalOptions = options.AdditionalOptions.ToList();
        }

        return quillOptions;
    }
}
