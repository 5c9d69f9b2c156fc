using Torrivo.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System.Collections;
using System.Linq.Expressions;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;


/// <summary>
/// Provides default HTML editor behaviours for a given Object Entity.
/// (EXPERIMENTAL) Suport is best effort. You should probably use custom EditorForTemplate.
/// </summary>
[Authorize]
public class EditorForDefault<TObject> : EditorFor<TObject>
{
    [Inject] public required ModelPropertyDisplayProvider<TObject> ModelPropertyDisplayProvider { protected get; init; } = default!; 

    /// <summary>
    /// Generally assumes TObject is a Class or struct (that is not primitive). We search for properties with the [Display] annotation.
    /// Everything else is ignored. If you want full behaviour, use custom EditorForTemplate.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        var type = typeof(TObject);
        var isList = type.IsAssignableTo(typeof(IList));

        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", type.cssformat());
        builder.AddAttribute(3, "default", true);

        if (type.IsEnumOrNullableEnum())
        {
            builder.OpenComponent<EditorForEnum<TObject>>(4);
            builder.AddComponentParameter(5, "Value", Value);
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<TObject>(this, v =>
            {
                return HandleValueChanged(v);
            }));
            builder.CloseComponent();
        }
        else if (isList && Value != null) // Custom control for inline IList / IEnumerable<T>
        {
            builder.OpenComponent<DynamicComponent>(7);
            builder.AddComponentParameter(8, "Type", GetInlineListComponentType());
            builder.AddComponentParameter(9, "Parameters", GetInlineListParameters());
            builder.CloseComponent();
        }
        else if (typeof(TObject).IsClass) // We can potentially iterate the object if it is a class type => search its properties
        {
            // search the object for properties with the Display attribute
            // create inline editors using the FormFieldForProperty component (requires Value to be at least a new(); subject to protection otherwise)
            var properties = ModelPropertyDisplayProvider.GetDisplayProperties();
            foreach (var p in properties)
            {
                builder.OpenComponent<FormFieldForProperty>(10);
                builder.AddComponentParameter(11, "Reciever", this);
                builder.AddComponentParameter(12, "Owner", Value);
                builder.AddComponentParameter(13, "Property", p);
                builder.AddComponentParameter(14, "Disabled", Disabled);
                builder.CloseComponent();
            }
        }
        else
        {
            builder.OpenElement(15, "span");
            builder.AddContent(16, "Cannot create default behaviour for 'EditorFor{");
            builder.AddContent(17, typeof(TObject));
            builder.AddContent(18, "}'");
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // used to prevent annoying runtime crashes when trying to render out nested FormFieldForProperty components
        Value = Value ?? Activator.CreateInstance<TObject>();
    }

    private System.Type? GetInlineListComponentType()
    {
        // An array gives its element type; otherwise Single() requires exactly one generic argument,
        // so a non-generic IList such as ArrayList throws here.
        var inner = typeof(TObject).GetElementType() ?? typeof(TObject).GetGenericArguments().Single();
        var cls = typeof(EditorForInlineList<>).MakeGenericType(inner); // Use urinary generc type abstraction with reflection
        return cls;
    }

    private IDictionary<string, object?> GetInlineListParameters() => new Dictionary<string, object?>()
    {
        { "Value", Value },
    };
}
