/*
 * Settings classes shaped like the Quill configuration object that
 * QuillHtmlEditorWrapper.GetOptions fills. Theme defaults to snow, the clipboard options object
 * always exists, and the uploader parameter name defaults to file.
 */
namespace Torrivo.Web.UI.Services.HtmlEditor.Quill;

public class QuillOptions {

    public String? Debug { get; set; }

    public QuillModuleOptions? Modules { get; set; }

    public String? Placeholder { get; set; }

    public Boolean ReadOnly { get; set; }

    public String Theme { get; set; } = "snow";

    public List<string>? Formats { get; set; }

    public List<KeyValuePair<String, Object>> AdditionalOptions { get; set; } = [];
}

public class QuillModuleOptions {

    public QuillToolbarOptions? Toolbar { get; set; }

    public QuillHistoryOptions? History { get; set; }

    public QuillHtmlEditButtonOptions? HtmlEditButton { get; set; }

    public QuillImageUploaderOptions? ImageUploader { get; set; }

    public QuillAttachmentUploaderOptions? AttachmentUploader { get; set; }

    public QuillClipboardOptions Clipboard { get; set; } = new QuillClipboardOptions();

    public Boolean Syntax { get; set; }
}

public class QuillClipboardOptions {
    public Boolean MatchVisual { get; set; }
}

public class QuillHtmlEditButtonOptions {
    public string? Msg { get; set; }
}

public abstract class BaseUploaderOptions {
    public string? DocumentUploadUrl { get; set; }
    public string? DocumentUploadParam { get; set; } = "file";
}

public class QuillImageUploaderOptions : BaseUploaderOptions {
}

public class QuillAttachmentUploaderOptions : BaseUploaderOptions {
}

/// <summary>
/// Each inner list is one toolbar group; the outer list keeps the groups in display order.
/// </summary>
public class QuillToolbarOptions : List<List<object>> { }

public class QuillHistoryOptions {
    /// <summary>
    /// These defaults apply whenever undo and redo are enabled: 1000 for Delay and 100 for
    /// MaxStack.
    /// </summary>
    public int Delay { get; set; } = 1000;

    public int MaxStack { get; set; } = 100;

    public Boolean UserOnly { get; set; }
}
