/*
 * Renders one bound value inside a FormField. In read-only mode it shows a display component
 * chosen at runtime; otherwise it shows FieldEditorFor<TField> and passes through the value,
 * change callback, binding target and attributes. SetParametersAsync assigns parameters itself,
 * then resolves the bound property through the field identifier and asks the injected provider for
 * its metadata. That metadata can override ReadOnly and Disabled and name the display component.
 * The base is then called with no parameters, so the normal lifecycle and render still run without
 * assigning anything again.
 */
using Torrivo.Utilities;
using Torrivo.Web.UI.Components.Forms.Config;
using Torrivo.Web.UI.Components.Forms.DisplayFor;
using Torrivo.Web.UI.Components.Forms.FieldEditor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Torrivo.Web.UI.Components.Forms;

[Authorize]
public class FormFieldFor<TField> : ComponentBase
{
    [Parameter]
    public string? Label { get; set; } = default!;

    [Parameter]
    public string? Description { get; set; } = default!;

    [Parameter]
    public bool ReadOnly { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public TField Value { get; set; } = default!;

    [Parameter]
    public EventCallback<TField> ValueChanged { get; set; }

    [Parameter]
    public Expression<Func<TField>>? ValueExpression { get; set; }

    /// <summary>
    /// <para>An optional alternative to ValueExpression.</para>
    /// <para>Must read and write from the same property on the source model.</para>
    /// </summary>
    [Parameter]
    public FieldIdentifier? ValueIdentifier { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public bool FilterField { get; set; } = false;

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? InputAttributes { get; set; }

    [Inject]
    public PropertyComponentMetadataProvider PropertyComponentMetadataProvider { get; set; } = default!;

    private DynamicComponentMetadata displayMetadata = new();

    private string fieldTypeCssAttribute = default!;

    public override Task SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);

        // For int? the CSS type is taken from int, so nullable and non-nullable fields get the
        // same FieldType.
        var fieldType = Nullable.GetUnderlyingType(typeof(TField)) ?? typeof(TField);
        fieldTypeCssAttribute = fieldType.cssformat();

        // When both are given, ValueExpression takes precedence over ValueIdentifier.
        FieldIdentifier? fieldIdentifier = ValueExpression != null ? FieldIdentifier.Create(ValueExpression) : ValueIdentifier;
        PropertyComponentMetadata? metadata = null;
        if (fieldIdentifier is not null)
        {
            // Metadata is looked up only when the model is non-null and its type has a public
            // property with that field name; otherwise the parameters stay as passed.
            var owningPropertyInfo = fieldIdentifier.Value.Model?.GetType()?.GetProperty(fieldIdentifier.Value.FieldName);
            if (owningPropertyInfo != null)
                metadata = PropertyComponentMetadataProvider.GetPropertyComponentMetadata(owningPropertyInfo);
        }

        // A found metadata object overrides the passed flags; with no metadata the parameter
        // values are kept.
        ReadOnly = metadata?.ReadOnly ?? ReadOnly;
        Disabled = metadata?.Disabled ?? Disabled;

        // When the metadata names no component, the display falls back to DisplayFor<TField>.
        displayMetadata = GetComponentMetadata(metadata?.DisplayMetadata, typeof(Torrivo.Web.UI.Components.Forms.DisplayFor.DisplayFor<>));
        // Value is written into the display parameters on every parameter set, so the read-only
        // view shows the latest value.
        displayMetadata.ComponentParameters["Value"] = this.Value;
        // Parameters are already assigned above; passing an empty view keeps the base from
        // assigning them again while it still runs OnParametersSet and renders.
        return base.SetParametersAsync(ParameterView.Empty);
    }

    private DynamicComponentMetadata GetComponentMetadata(DynamicComponentMetadata? configuredMetadata, Type defaultType)
    {
        var componentMetadata = configuredMetadata?.Clone() ?? new DynamicComponentMetadata();

        // A configured type is kept; otherwise the open generic default is closed over TField, for
        // example DisplayFor<> with TField string gives DisplayFor<string>.
        componentMetadata.ComponentType ??= defaultType.MakeGenericType(typeof(TField));

        return componentMetadata;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormField>(0);
        builder.AddComponentParameter(1, "FieldType", fieldTypeCssAttribute);
        builder.AddComponentParameter(2, "Label", Label);
        builder.AddComponentParameter(3, "Description", Description);
        // Forwarded explicitly, so FormField puts these attributes on its wrapper; the editor
        // below receives them as well.
        builder.AddComponentParameter(4, "InputAttributes", InputAttributes);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(childBuilder =>
        {
            // The read-only branch renders only the display component and wires no ValueChanged,
            // so the value cannot change through this field.
            if (ReadOnly)
            {
                childBuilder.OpenComponent<DynamicComponent>(6);
                childBuilder.AddComponentParameter(7, "Type", displayMetadata.ComponentType);
                childBuilder.AddComponentParameter(8, "Parameters", displayMetadata.ComponentParameters);
                childBuilder.CloseComponent();
                return;
            }
            childBuilder.OpenComponent<FieldEditorFor<TField>>(9);
            childBuilder.AddComponentParameter(10, "Value", Value);
            childBuilder.AddComponentParameter(11, "Disabled", Disabled);
            childBuilder.AddComponentParameter(12, "FilterField", FilterField);
            childBuilder.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<TField>(this, ValueChanged));
            childBuilder.AddComponentParameter(14, "ValueExpression", ValueExpression);
            childBuilder.AddComponentParameter(15, "ValueIdentifier", ValueIdentifier);
            childBuilder.AddComponentParameter(16, "InputAttributes", InputAttributes);
            childBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
