/*
 * Decides which editor and validator components to show for one bound field and renders them
 * inside a FieldEditor. On every parameter update, SetParametersAsync identifies the field, looks
 * up the model property by reflection, and asks the injected PropertyComponentMetadataProvider for
 * configured editor and validator metadata. Where nothing is configured, it falls back to
 * EditorFor<TField> and ValidationFor<TField>, then fills their parameter dictionaries.
 * BuildRenderTree places each choice as a DynamicComponent in FieldEditor's InputContent and
 * ValidatorContent slots.
 */
using Torrivo.Web.UI.Components.Forms.Config;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Torrivo.Web.UI.Components.Forms.EntitySelect;
using Torrivo.Web.UI.Components.Forms.ValidationFor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq.Expressions;

namespace Torrivo.Web.UI.Components.Forms.FieldEditor;

[Authorize]
public class FieldEditorFor<TField> : ComponentBase
{
    /// <summary>
    /// Recomputed on every parameter update; null when neither ValueExpression nor ValueIdentifier
    /// is supplied.
    /// </summary>
    protected FieldIdentifier? _fieldIdentifier;

    private DynamicComponentMetadata editorMetadata= new DynamicComponentMetadata ();
    private DynamicComponentMetadata validatorMetadata= new DynamicComponentMetadata ();

    [Inject]
    public PropertyComponentMetadataProvider PropertyComponentMetadataProvider { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public TField Value { get; set; }
    [Parameter]
    public EventCallback<TField> ValueChanged { get; set; }
    [Parameter]
    public Expression<Func<TField>> ValueExpression { get; set; }
    [Parameter]
    public FieldIdentifier? ValueIdentifier { get; set; }
    [Parameter]
    public bool FilterField { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> InputAttributes { get; set; }

    public override Task SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);
        // ValueExpression wins over ValueIdentifier when both are given.
        _fieldIdentifier= ValueExpression == null
            ? ValueIdentifier
            : FieldIdentifier.Create(ValueExpression); ;

        PropertyComponentMetadata propertyMeta = null;

        if(_fieldIdentifier.HasValue)
        {
            // The property is looked up by FieldName on the model's runtime type. If the model is
            // null or no public property matches, propertyMeta stays null and only the default
            // components are used.
            var modelType = _fieldIdentifier.Value.Model?.GetType();
            var property = modelType?.GetProperty(_fieldIdentifier.Value.FieldName);
            if(property != null)
            {
                propertyMeta = PropertyComponentMetadataProvider?.GetPropertyComponentMetadata(property);
            }
        }

        // The editor and the validator rerender themselves when the validation state changes; a
        // rerender from here would hand the editor the value of the last parameter update.

        editorMetadata = GetComponentMetadata(propertyMeta?.EditorMetadata, typeof(EditorFor<>));
        validatorMetadata = GetComponentMetadata(propertyMeta?.ValidatorMetadata, typeof(ValidationFor<>));

        // The editor receives the value, the callback and both field references, so it can bind
        // and report changes.
        editorMetadata.ComponentParameters[nameof(EditorFor<TField>.Value)] = Value;
        editorMetadata.ComponentParameters[nameof(EditorFor<TField>.ValueChanged)] = ValueChanged;
        editorMetadata.ComponentParameters[nameof(EditorFor<TField>.ValueExpression)] = ValueExpression;
        editorMetadata.ComponentParameters[nameof(EditorFor<TField>.ValueIdentifier)] = ValueIdentifier;
        editorMetadata.ComponentParameters[nameof(EditorFor<TField>.Disabled)] = Disabled;
        editorMetadata.ComponentParameters[nameof(EditorFor<TField>.FilterField)] = FilterField;

        // The validator gets only the field references and no Value, since it reads messages from
        // the EditContext by field.
        validatorMetadata.ComponentParameters[nameof(ValidationFor<TField>.ValueExpression)] = ValueExpression;
        validatorMetadata.ComponentParameters[nameof(ValidationFor<TField>.ValueIdentifier)] = ValueIdentifier;

        // SetParameterProperties above has already assigned every parameter, so the base receives
        // an empty view. It still runs the normal initialization and parameters-set lifecycle and
        // schedules a render.
        return base.SetParametersAsync(ParameterView.Empty);
    }

    /// <summary>
    /// A configured ComponentType is kept, and only a missing one is filled in. For example, with
    /// no configured metadata and TField int, the editor becomes EditorFor&lt;int&gt; and the
    /// validator ValidationFor&lt;int&gt;.
    /// </summary>
    private DynamicComponentMetadata GetComponentMetadata(DynamicComponentMetadata configuredMetadata, Type defaultType)
    {
        var returnMetadata = configuredMetadata?.Clone() ?? new DynamicComponentMetadata();
        returnMetadata.ComponentType ??= defaultType.MakeGenericType(typeof(TField));

        return returnMetadata;
    }

    /// <summary>
    /// Both fragments read editorMetadata and validatorMetadata when FieldEditor renders them, so
    /// they use whatever the latest SetParametersAsync produced.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldEditor>(0);
        builder.AddAttribute(1, "InputContent", (RenderFragment)(inputBuilder =>
        {
            inputBuilder.OpenComponent<DynamicComponent>(2);
            inputBuilder.AddComponentParameter(3, "Type", editorMetadata.ComponentType);
            inputBuilder.AddComponentParameter(4, "Parameters", editorMetadata.ComponentParameters);
            inputBuilder.CloseComponent();
        }));
        builder.AddAttribute(5, "ValidatorContent", (RenderFragment)(validatorBuilder =>
        {
            validatorBuilder.OpenComponent<DynamicComponent>(6);
            validatorBuilder.AddComponentParameter(7, "Type", validatorMetadata.ComponentType);
            validatorBuilder.AddComponentParameter(8, "Parameters", validatorMetadata.ComponentParameters);
            validatorBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
