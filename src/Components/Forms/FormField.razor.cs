/*
 * Wraps the caller's content in a "form-field" element, with an optional label and description
 * paragraph above it, and cascades two values to everything inside. The field id is cascaded under
 * the name "FormFieldId" and the label under "FormFieldLabel". The id is fixed once in
 * OnInitialized: it is Id when given, otherwise the label run through cssformat plus a random
 * suffix, and later parameter changes do not recompute it. OnParametersSet prepares the captured
 * attributes, adding a label-based class when the caller set none. BuildRenderTree spreads those
 * attributes onto the element and points the label's for at the same id.
 */
using Torrivo.DependencyInjection;
using Torrivo.Utilities;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;

namespace Torrivo.Web.UI.Components.Forms;

[Authorize]
public class FormField : ComponentBase
{
    [Parameter]
    public string FieldType { get; set; } = "default";


    [Parameter]
    public string? Id { get; set; }
    [Parameter]
    public string? Label { get; set; }
    [Parameter]
    public string? Description { get; set; }
    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; } = default!;
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? InputAttributes { get; set; }

    private string? _fieldId;
    public string? FieldId => _fieldId;

    protected override void OnInitialized()
    {
        if (Id is not null)
        {
            _fieldId = Id;
            return;
        }
        // A Guid is 16 bytes, which is 24 Base64 characters ending in "=="; stripping that leaves
        // 22 characters, which may still include "+" or "/".
        var uid = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Replace("==", "");
        // A null Label interpolates as empty, so the id then starts with "-" followed by the
        // suffix.
        _fieldId = $"{Label?.cssformat()}-{uid}";
    }

    protected override void OnParametersSet()
    {
        // Unmatched attributes are captured into this dictionary, and a copy of it is passed on to
        // the form-field element, so the caller's dictionary stays as given.
        InputAttributes = new Dictionary<string, object>(InputAttributes ?? new Dictionary<string, object>());
        // A "class" supplied by the caller wins; otherwise the class is the formatted label, or ""
        // when Label is null.
        if (!InputAttributes.ContainsKey("class"))
        {
            InputAttributes.Add("class", Label?.cssformat() ?? "");
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The id cascade encloses the label cascade through nested ChildContent fragments, so
        // descendants receive both; a receiver must request each value by its matching Name.
        builder.OpenComponent<CascadingValue<string?>>(0);
        builder.AddComponentParameter(1, "Value", _fieldId);
        builder.AddComponentParameter(2, "Name", "FormFieldId");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(idBuilder =>
        {
            idBuilder.OpenComponent<CascadingValue<string?>>(4);
            idBuilder.AddComponentParameter(5, "Value", Label);
            idBuilder.AddComponentParameter(6, "Name", "FormFieldLabel");
            idBuilder.AddComponentParameter(7, "ChildContent", (RenderFragment)(fieldBuilder =>
            {
                fieldBuilder.OpenElement(8, "form-field");
                fieldBuilder.AddAttribute(9, "type", FieldType);
                fieldBuilder.AddMultipleAttributes(10, InputAttributes);
                // Added with no value, so it renders as a bare marker attribute, the same one
                // placed on the label and paragraph below.
                fieldBuilder.AddAttribute(11, "torrivo-form-field");
                // Can't have for and ID on same element. That's why it's being used on label and not in the attributes.
                if (!string.IsNullOrEmpty(Label))
                {
                    fieldBuilder.OpenElement(12, "label");
                    fieldBuilder.AddAttribute(13, "for", _fieldId);
                    fieldBuilder.AddAttribute(14, "torrivo-form-field");
                    fieldBuilder.AddContent(15, Label);
                    fieldBuilder.CloseElement();
                }
                if (!string.IsNullOrEmpty(Description))
                {
                    fieldBuilder.OpenElement(16, "p");
                    fieldBuilder.AddAttribute(17, "torrivo-form-field");
                    fieldBuilder.AddContent(18, Description);
                    fieldBuilder.CloseElement();
                }
                // The caller's content comes after the label and description, inside the same
                // element.
                fieldBuilder.AddContent(19, ChildContent);
                fieldBuilder.CloseElement();
            }));
            idBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
