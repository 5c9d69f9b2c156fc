/*
 * Renders the chosen values of a select. When the list is null or empty it shows EmptyText.
 * Otherwise each value goes through ChosenOptionTemplate or becomes a focusable chip with a
 * SummaryFor and, while the parent select is not disabled, a remove button that calls the parent's
 * DeselectItem. The parent must arrive as a cascading ISelectComponent<TItem>.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Torrivo.Web.UI.Components.Forms.SummaryFor;

namespace Torrivo.Web.UI.Components.Select;

[Authorize]
public class DropdownSelectChosenOptions<TItem> : ComponentBase
{
    [CascadingParameter] private ISelectComponent<TItem> ParentSelectComponent { get; set; }

    [Parameter] public List<TItem> ChosenOptions { get; set; }

    [Parameter] public string EmptyText { get; set; }

    [Parameter] public RenderFragment<TItem> ChosenOptionTemplate { get; set; }


    protected override void OnInitialized()
    {
        // Fails at initialisation, before any render, when no enclosing select cascades itself.
        if (ParentSelectComponent is null)
            throw new Exception($"{GetType()} requires a cascading parameter of type {nameof(ISelectComponent<TItem>)}");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "dropdown-select-chosen-options");
        builder.AddAttribute(1, "torrivo-dropdown-select-chosen-options");

        if (ChosenOptions is null || !ChosenOptions.Any())
        {
            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", "no-options");
            builder.AddAttribute(4, "torrivo-dropdown-select-chosen-options");
            builder.AddContent(5, EmptyText);
            builder.CloseElement();
        }
        else
        {
            foreach (var chosenOption in ChosenOptions)
            {
                if (ChosenOptionTemplate != null)
                {
                    // A custom template replaces the whole chip, including the remove button, so
                    // the template must offer its own way to deselect.
                    builder.AddContent(6, ChosenOptionTemplate(chosenOption));
                }
                else
                {
                    builder.OpenElement(7, "chosen-option");
                    // tabindex 0 puts each chip in the keyboard tab order.
                    builder.AddAttribute(8, "tabindex", "0");
                    builder.AddAttribute(9, "torrivo-dropdown-select-chosen-options");

                    builder.OpenComponent<SummaryFor<TItem>>(10);
                    builder.AddComponentParameter(11, "Value", chosenOption);
                    builder.CloseComponent();

                    if (!ParentSelectComponent.Disabled)
                    {
                        builder.OpenElement(12, "button");
                        builder.AddAttribute(13, "class", "inline remove-option");
                        // Stops the click from reaching onclick handlers on ancestor elements, so
                        // removing a value does not also trigger them.
                        builder.AddEventStopPropagationAttribute(14, "onclick", true);
                        // Each iteration has its own chosenOption variable, so every button
                        // removes its own value.
                        builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ParentSelectComponent.DeselectItem(chosenOption)));
                        builder.AddAttribute(16, "torrivo-dropdown-select-chosen-options");
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }
            }
        }

        builder.CloseElement();
    }
}
