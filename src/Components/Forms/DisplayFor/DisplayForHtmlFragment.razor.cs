/*
 * Displays a rich-text fragment read-only. Its Body is inserted as markup inside a div that
 * carries the HTML editor service's display class.
 */
using Torrivo.Web.Shared.Models.RichText;
using Torrivo.Web.UI.Services.HtmlEditor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

[Authorize]
public class DisplayForHtmlFragment : DisplayFor<HtmlFragmentModel>
{
    [Inject]
    private IHtmlEditorWrapper HtmlEditor { get; set; }


    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "display-for");
        builder.AddAttribute(1, "type", "html-fragment");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", HtmlEditor.DisplayClass);
        // Body is added as raw markup, not encoded text, so its HTML tags render as elements.
        builder.AddMarkupContent(4, Value?.Body);
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // A missing fragment is replaced by an empty model before the first render.
        Value = Value ?? new HtmlFragmentModel();
    }
}
