/*
 * Renders one element of an EditorForInlineList: a Delete button and a nested EditorFor for the
 * element. It reaches the list through the cascaded parent editor, deleting by Index and writing
 * edited values back into the parent's list at the same Index. Index must therefore match the
 * element's current position. Null elements render nothing.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class InlineListItem<TObject> : ComponentBase
{
    /// <summary>
    /// Supplied by the CascadingValue that EditorForInlineList wraps around its items.
    /// </summary>
    [CascadingParameter()]public required EditorForInlineList<TObject> _parentEditor { get; set; }

    [Parameter]
    public int Index {get;set;}

    [Parameter]
    public TObject Value { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null element gets neither a delete button nor an editor, so it cannot be removed from
        // here.
        if (Value != null)
        {
            builder.OpenElement(0, "inline-list-item");
            builder.AddAttribute(1, "torrivo-inline-list-item");
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, Delete));
            builder.AddAttribute(4, "torrivo-inline-list-item");
            builder.AddContent(5, "Delete");
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n\t\t");
            builder.OpenComponent<EditorFor<TObject>>(7);
            builder.AddComponentParameter(8, "Value", Value);
            // An edit is stored both in the parent's list at Index and in this item's Value. The
            // parent's ValueChanged is not raised on this path.
            builder.AddComponentParameter(9, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<TObject>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, value => _parentEditor.Value[Index] = Value = value, Value)));
            builder.AddComponentParameter(10, "ValueExpression", (Expression<Func<TObject>>)(() => Value));
            builder.CloseComponent();
            builder.CloseElement();
        }

    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
    }

    private Task Delete()
    {
        // Deletion is by position, not by value, so two equal elements can still be deleted one at
        // a time.
        return _parentEditor.DeleteItem(Index);
    } 
}
