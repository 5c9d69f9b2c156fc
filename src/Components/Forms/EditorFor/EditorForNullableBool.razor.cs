/*
 * Edits a three-state bool as a dropdown whose options are only true and false, with null drawn
 * through the dropdown's empty item template using NullText. Each option renders as a span whose
 * text comes from ValueText and whose class is that text passed through cssformat, so changing
 * TrueText or FalseText also changes the class. Selections go straight to HandleValueChanged.
 */
using Torrivo.Utilities;
using Torrivo.Web.UI.Components.Select;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForNullableBool : EditorFor<bool?>
{
    [Parameter]
    public string TrueText { get; set; } = "True";

    [Parameter]
    public string FalseText { get; set; } = "False";

    [Parameter]
    public string NullText { get; set; } = "Any";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        RenderFragment<bool?> itemTemplate = context => itemBuilder =>
        {
            itemBuilder.OpenElement(9, "span");
            itemBuilder.AddAttribute(10, "class", StringConventionExtensions.cssformat(ValueText(context)));
            itemBuilder.AddAttribute(11, "torrivo-editor-for-nullable-bool");
            itemBuilder.AddContent(12, ValueText(context));
            itemBuilder.CloseElement();
        };

        RenderFragment emptyItemTemplate = emptyBuilder =>
        {
            emptyBuilder.OpenElement(14, "span");
            emptyBuilder.AddAttribute(15, "class", "default");
            emptyBuilder.AddAttribute(16, "torrivo-editor-for-nullable-bool");
            emptyBuilder.AddContent(17, NullText);
            emptyBuilder.CloseElement();
        };

        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", "nullable-bool");
        builder.AddAttribute(3, "torrivo-editor-for-nullable-bool");

        builder.OpenComponent<DropdownSelect<bool?>>(4);
        // Null is left out of Options; the empty state is drawn by EmptyItemTemplate instead.
        builder.AddComponentParameter(5, "Options", new List<bool?> { true, false });
        builder.AddComponentParameter(6, "Value", Value);
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<bool?>(this, HandleValueChanged));
        builder.AddAttribute(8, "ItemTemplate", itemTemplate);
        // Sequence 13 follows the item template's 9 to 12, keeping the numbers distinct within
        // this method.
        builder.AddAttribute(13, "EmptyItemTemplate", emptyItemTemplate);
        builder.CloseComponent();

        builder.CloseElement();
    }

    private string ValueText(bool? value)
    {
        // Maps true to TrueText, false to FalseText and null to NullText; with the defaults, null
        // reads "Any".
        if (value == true)
        {
            return TrueText;
        }

        if (value == false)
        {
            return FalseText;
        }

        return NullText;
    }
}
