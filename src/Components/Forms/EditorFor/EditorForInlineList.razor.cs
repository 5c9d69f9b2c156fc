/*
 * Edits a list in place. It renders one InlineListItem per element plus an Add New button, and
 * cascades itself so each item can reach back into the list. Items call DeleteItem by position and
 * write their edits into Value at their index, while AddItem appends a newly constructed element.
 * Each of these changes mutates the same list instance, then notifies through HandleValueChanged
 * and calls StateHasChanged to re-render.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForInlineList<TObject> : EditorFor<IList<TObject>>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "type", "inline-list");
        builder.AddAttribute(2, "torrivo-editor-for-inline-list");
        // Cascading this component is how InlineListItem gets its parent editor; the items' delete
        // and edit callbacks act on the list through it.
        builder.OpenComponent<CascadingValue<EditorForInlineList<TObject>>>(3);
        builder.AddComponentParameter(4, "Value", this);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)((childBuilder) => {
            // A null list renders nothing inside the wrapper, not even the Add New button.
            if (Value != null)
            {
                if (Value.Count() == 0)
                {
                    childBuilder.AddMarkupContent(6, "<p torrivo-editor-for-inline-list>This list is empty</p>");
                }
                else
                {
                    // Index counts from zero in enumeration order, matching the positions that
                    // DeleteItem and the item edit callback use on the IList.
                    var index = 0;
                    foreach (var item in Value)
                    {
                        childBuilder.OpenComponent<InlineListItem<TObject>>(7);
                        childBuilder.AddComponentParameter(8, "Index", index);
                        childBuilder.AddComponentParameter(9, "Value", item);
                        childBuilder.CloseComponent();
                        index++;
                    }
                }
                childBuilder.OpenElement(10, "button");
                childBuilder.AddAttribute(11, "torrivo-editor-for-inline-list");
                childBuilder.OpenElement(12, "span");
                // The click handler sits on the inner span, not on the button element itself.
                childBuilder.AddAttribute(13, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, AddItem));
                childBuilder.AddAttribute(14, "torrivo-editor-for-inline-list");
                childBuilder.AddContent(15, "Add New");
                childBuilder.CloseElement();
                childBuilder.CloseElement();
            }
        }
        ));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private async Task HandleItemDeleted(TObject DeletedValue)
    {
        // Remove drops only the first element equal to DeletedValue, then ValueChanged is invoked
        // directly.
        Value.Remove(DeletedValue);
        await ValueChanged.InvokeAsync(Value);
    }

    public async Task DeleteItem(int index)
    {
        // Removing by position shifts later elements down. For example, deleting index 1 from [a,
        // b, c] leaves [a, c], and on re-render c is given index 1.
        Value.RemoveAt(index);
        await HandleValueChanged(Value);
        StateHasChanged();
    }

    public async Task AddItem()
    {
        // Activator needs a public parameterless constructor on TObject; for a value type it
        // yields the default, such as 0 for int.
        var newValue = (TObject)Activator.CreateInstance(typeof(TObject));
            
        if (newValue != null)
        {
            // The new element is appended to the end of the existing list instance.
            Value.Add(newValue);
            await HandleValueChanged(Value);
            StateHasChanged();
        }
    }
}
