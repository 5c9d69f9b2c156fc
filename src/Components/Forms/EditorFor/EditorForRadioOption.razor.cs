/*
 * Renders one radio option: a radio wrapper element, a radio input and an optional label and
 * description. It is checked when the shared Value equals its own RadioOption. A change on the
 * input sets Value to RadioOption and passes it to HandleValueChanged, so several instances given
 * the same Value act as one group.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForRadioOption<TObject> : EditorFor<TObject>
{
    /// <summary>
    /// Set once per instance in OnInitialized to a new GUID, giving the input a unique id that the
    /// label's for attribute points to.
    /// </summary>
    private string radioId;
    
    [Parameter]
    public string Label { get; set; }
    
    [Parameter]
    public string Description { get; set; }

    [Parameter]
    public TObject RadioOption { get; set; }

    /// <summary>
    /// Uses static object.Equals, so a null Value and a null RadioOption compare equal, and a null
    /// on one side does not throw.
    /// </summary>
    private bool optionChecked => Equals(Value, RadioOption);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", "radio-option");
        builder.AddAttribute(3, "torrivo-editor-for-radio-option");

        builder.OpenElement(4, "radio");
        // The radio wrapper element carries the same checked state as the input.
        builder.AddAttribute(5, "checked", optionChecked);
        builder.AddAttribute(6, "torrivo-editor-for-radio-option");

        builder.OpenElement(7, "input");
        builder.AddAttribute(8, "id", radioId);
        builder.AddAttribute(9, "type", "radio");
        builder.AddAttribute(10, "checked", optionChecked);
        builder.AddAttribute(11, "value", Value);
        builder.AddAttribute(12, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        builder.AddAttribute(13, "disabled", Disabled);
        builder.AddAttribute(14, "torrivo-editor-for-radio-option");
        builder.CloseElement();

        builder.CloseElement();
        builder.AddMarkupContent(15, "\r\n    ");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "option-content");
        builder.AddAttribute(18, "torrivo-editor-for-radio-option");

        // The label is rendered only when Label is non-empty, so an unlabelled option has no text
        // tied to radioId.
        if (!string.IsNullOrEmpty(Label))
        {
            builder.OpenElement(19, "label");
            builder.AddAttribute(20, "for", radioId);
            builder.AddAttribute(21, "torrivo-editor-for-radio-option");
            builder.AddContent(22, Label);
            builder.CloseElement();
        }

        if (!string.IsNullOrEmpty(Description))
        {
            builder.OpenElement(23, "p");
            builder.AddAttribute(24, "torrivo-editor-for-radio-option");
            builder.AddContent(25, Description);
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        radioId = Guid.NewGuid().ToString();
    }

    private async Task OnChange()
    {
        Value = RadioOption;
        await HandleValueChanged(Value);
    }
}
