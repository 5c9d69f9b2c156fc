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
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "editor-for");
        __builder.AddAttribute(1, "class", CssClass);
        __builder.AddAttribute(2, "type", "tag");
            __builder.OpenComponent<FormFieldFor<string>>(3);
            __builder.AddComponentParameter(4, "Label", "Name");
            __builder.AddComponentParameter(5, "Value", nameProxy );
            __builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, __value => nameProxy = __value));
            __builder.AddComponentParameter(7, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => nameProxy));
            __builder.CloseComponent();

            __builder.AddMarkupContent(8, "\r\n\r\n    ");
            __builder.OpenComponent<FormField>(9);
            __builder.AddComponentParameter(10, "Label", "Tag Colour");
            __builder.AddAttribute(11, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenElement(12, "input");
                __builder2.AddAttribute(13, "type", "color");
                __builder2.AddAttribute(14, "value",BindConverter.FormatValue( colourProxy ));
                __builder2.AddAttribute(15, "onchange", EventCallback.Factory.CreateBinder<string>(this, __value => colourProxy = __value, colourProxy));
                __builder2.SetUpdatesAttributeName("value");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        __builder.CloseElement();
    }

    /// <summary>
    /// Setters create a TagModel when none exists, so editing either part of an empty tag yields a
    /// new model sent to the parent.
    /// </summary>
    private string nameProxy { 
        get => Value?.Name ?? "";
        set { 
            Value = Value ?? new TagModel();
            Value.Name = value;
            // The handler is waited on synchronously, so the setter blocks until the parent's
            // ValueChanged callback completes.
            HandleValueChanged(Value).Wait();
        } 
    }
    private string colourProxy
    {
        // A missing colour is shown as an empty string, which the colour input does not accept as
        // a value.
        get => Value?.ColourWebCode ?? "";
        set { 
            Value = Value ?? new TagModel();
            Value.ColourWebCode = value;
            HandleValueChanged(Value).Wait();
        }
    }
}
