using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class InlineListItem<TObject> : ComponentBase
{
    [CascadingParameter()]public required EditorForInlineList<TObject> _parentEditor { get; set; }

    [Parameter]
    public int Index {get;set;}

    [Parameter]
    public TObject Value { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Value != null)
        {
            __builder.OpenElement(0, "inline-list-item");
            __builder.AddAttribute(1, "torrivo-inline-list-item");
            __builder.OpenElement(2, "button");
            __builder.AddAttribute(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, _Delete));
            __builder.AddAttribute(4, "torrivo-inline-list-item");
            __builder.AddContent(5, "Delete");
            __builder.CloseElement();
            __builder.AddMarkupContent(6, "\r\n\t\t");
            __builder.OpenComponent<EditorFor<TObject>>(7);
            __builder.AddComponentParameter(8, "Value", Value);
            __builder.AddComponentParameter(9, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<TObject>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _parentEditor.Value[Index] = Value = __value, Value)));
            __builder.AddComponentParameter(10, "ValueExpression", (Expression<Func<TObject>>)(() => Value));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
    }

    private Task _Delete()
    {
        return _parentEditor.DeleteItem(Index);
    } 
}
