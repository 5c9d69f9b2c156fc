using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForInlineList<TObject> : EditorFor<IList<TObject>>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "editor-for");
        __builder.AddAttribute(1, "type", "inline-list");
        __builder.AddAttribute(2, "torrivo-editor-for-inline-list");
        __builder.OpenComponent<CascadingValue<EditorForInlineList<TObject>>>(3);
        __builder.AddComponentParameter(4, "Value", this);
        __builder.AddComponentParameter(5, "ChildContent", (RenderFragment)((__builder2) => {
            if (Value != null)
            {
                if (Value.Count() == 0)
                {
                    __builder2.AddMarkupContent(6, "<p torrivo-editor-for-inline-list>This list is empty</p>");
                }
                else
                {
                    var index = 0;
                    foreach (var item in Value)
                    {
                        __builder2.OpenComponent<InlineListItem<TObject>>(7);
                        __builder2.AddComponentParameter(8, "Index", index);
                        __builder2.AddComponentParameter(9, "Value", item);
                        __builder2.CloseComponent();
                        index++;
                    }
                }
                __builder2.OpenElement(10, "button");
                __builder2.AddAttribute(11, "torrivo-editor-for-inline-list");
                __builder2.OpenElement(12, "span");
                __builder2.AddAttribute(13, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, AddItem));
                __builder2.AddAttribute(14, "torrivo-editor-for-inline-list");
                __builder2.AddContent(15, "Add New");
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
        }
        ));
        __builder.CloseComponent();
        __builder.CloseElement();
    }

    private async Task HandleItemDeleted(TObject DeletedValue)
    {
        Value.Remove(DeletedValue);
        await ValueChanged.InvokeAsync(Value);
    }

    public async Task DeleteItem(int index)
    {
        Value.RemoveAt(index);
        await HandleValueChanged(Value);
        StateHasChanged();
    }

    public async Task AddItem()
    {
        var newValue = (TObject)Activator.CreateInstance(typeof(TObject));
            
        if (newValue != null)
        {
            Value.Add(newValue);
            await HandleValueChanged(Value);
            StateHasChanged();
        }
    }
}
