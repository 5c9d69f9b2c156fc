/*
 * Edits a TagModel through a name field and a colour input. Both read and write through proxy
 * properties, which create a TagModel when Value is null, set one field on it and then call
 * HandleValueChanged. That makes the parent's ValueChanged and the edit-context notification fire
 * for every edit of either field.
 */
using Torrivo.Web.Shared.Models.Tags;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

/// <summary>
/// Provides a composite editor for editing a TagModel using a string name editor and a colour picker.
/// </summary>
[Authorize]
public class EditorForTag : EditorFor<TagModel>
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", "tag");
            builder.OpenComponent<FormFieldFor<string>>(3);
            builder.AddComponentParameter(4, "Label", "Name");
            // Reading the proxy while Value is null yields an empty string rather than throwing.
            builder.AddComponentParameter(5, "Value", nameProxy );
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => nameProxy = value));
            // The expression over nameProxy gives the inner field its own field identifier on this
            // component.
            builder.AddComponentParameter(7, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => nameProxy));
            builder.CloseComponent();

            builder.AddMarkupContent(8, "\r\n\r\n    ");
            builder.OpenComponent<FormField>(9);
            builder.AddComponentParameter(10, "Label", "Tag Colour");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)((childBuilder) => {
                childBuilder.OpenElement(12, "input");
                childBuilder.AddAttribute(13, "type", "color");
                childBuilder.AddAttribute(14, "value",BindConverter.FormatValue( colourProxy ));
                // The binder passes the input's colour string straight to colourProxy.
                childBuilder.AddAttribute(15, "onchange", EventCallback.Factory.CreateBinder<string>(this, value => colourProxy = value, colourProxy));
                childBuilder.SetUpdatesAttributeName("value");
                childBuilder.CloseElement();
            }
            ));
            builder.CloseComponent();
        builder.CloseElement();
    }

    private string nameProxy { 
        get => Value?.Name ?? "";
        set { 
            // A null Value is replaced here, so the first edit on an empty tag both creates the
            // model and reports it through ValueChanged.
            Value = Value ?? new TagModel();
            Value.Name = value;
            // Wait blocks until the ValueChanged callback and the field notification have
            // finished.
            HandleValueChanged(Value).Wait();
        } 
    }
    private string colourProxy
    {
        // An empty string is returned when Value or its colour is null.
        get => Value?.ColourWebCode ?? "";
        set { 
            Value = Value ?? new TagModel();
            Value.ColourWebCode = value;
            HandleValueChanged(Value).Wait();
        }
    }
}
