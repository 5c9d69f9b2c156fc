/*
 * Renders one entry of a select list. Clicking it calls the parent select's SelectItem with
 * Option. Its selected attribute comes from the parent's IsSelected, and its content is
 * ChildContent applied to Option, or a SummaryFor when no template is given.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Torrivo.Web.UI.Components.Forms.SummaryFor;

namespace Torrivo.Web.UI.Components.Select;

[Authorize]
public class SelectOption<TItem> : ComponentBase
{
    [CascadingParameter] public ISelectComponent<TItem> ParentSelectComponent { get; set; }

    [Parameter] public TItem Option { get; set; }

    [Parameter] public RenderFragment<TItem> ChildContent { get; set; }


    protected override void OnInitialized()
    {
        // Fails at initialisation when no enclosing select cascades an ISelectComponent<TItem>.
        if (ParentSelectComponent is null)
            throw new Exception($"{GetType()} requires a cascading parameter of {nameof(ISelectComponent<TItem>)}");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "select-option");
        builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ParentSelectComponent.SelectItem(Option)));
        // Evaluated on each render. Blazor omits a false boolean attribute, so the element carries
        // "selected" only while the parent reports this option as chosen.
        builder.AddAttribute(2, "selected", ParentSelectComponent.IsSelected(Option));
        builder.AddAttribute(3, "tabindex", "0");
        builder.AddAttribute(4, "torrivo-select-option");

        if (ChildContent != null)
        {
            builder.AddContent(5, ChildContent(Option));
        }
        else
        {
            builder.OpenComponent<SummaryFor<TItem>>(6);
            builder.AddComponentParameter(7, "Value", Option);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
