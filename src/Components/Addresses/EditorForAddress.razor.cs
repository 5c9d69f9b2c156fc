/*
 * Renders the field set for editing an `AddressModel` inside an `EditorContext` built from `Value`
 * and this editor. The fields are two address lines, suburb, state, post code and country. Each
 * field writes straight into the matching property of `Value` through a setter lambda and passes
 * an expression naming that property to the child editor. The state select receives the current
 * country's id, so its choices follow the selected country. Changing the country first stores it,
 * then runs the overridable `OnCountryChanged`, which clears the state and announces the whole
 * model.
 */
using System.Linq.Expressions;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.UI.Components.Forms;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Addresses;

[Authorize]
public class EditorForAddress : EditorFor<AddressModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for-address");
        // With a null `Value` only the empty wrapper element is rendered, which keeps
        // `RenderFields` from dereferencing null.
        if (this.Value != null)
        {
            builder.OpenComponent<EditorContext<AddressModel>>(1);
            builder.AddComponentParameter(2, "Value", this.Value);
            builder.AddComponentParameter(3, "Editor", this);
            // The supplied `EditContext` is ignored; the fields read and write `this.Value`
            // directly.
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment<EditContext>)(context => this.RenderFields));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    private void RenderFields(RenderTreeBuilder builder)
    {
        // The current value is captured when the fragment is built. The setter mutates the
        // existing model in place instead of replacing `Value`.
        builder.AddContent(0, this.RenderStringField("Address 1", "address-1", "Street Address", this.Value.Address1, value => this.Value.Address1 = value, () => this.Value.Address1));
        builder.AddContent(1, this.RenderStringField("Address 2", "address-2", "Address Line 2", this.Value.Address2, value => this.Value.Address2 = value, () => this.Value.Address2));
        builder.AddContent(2, this.RenderStringField("Suburb", "city", "Suburb / City", this.Value.Suburb, value => this.Value.Suburb = value, () => this.Value.Suburb));

        builder.OpenComponent<FormField>(3);
        builder.AddComponentParameter(4, "Label", "State");
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(field =>
        {
            field.OpenComponent<StateSelect>(6);
            field.AddComponentParameter(7, "Disabled", this.Disabled);
            // Null when no country is chosen; that null goes on to `StateSelect` unchanged.
            field.AddComponentParameter(8, "Country", this.Value.Country?.Id);
            field.AddComponentParameter(9, "Value", this.Value.State);
            // A state change only mutates the model; unlike a country change, it does not call
            // `HandleValueChanged`.
            field.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<StateModel>(this, state => this.Value.State = state));
            field.AddComponentParameter(11, "ValueExpression", (Expression<Func<StateModel>>)(() => this.Value.State));
            field.CloseComponent();
        }));
        builder.CloseComponent();

        builder.AddContent(12, this.RenderStringField("Post Code", "postcode", "Post Code", this.Value.PostCode, value => this.Value.PostCode = value, () => this.Value.PostCode));

        builder.OpenComponent<FormFieldFor<CountryModel>>(13);
        builder.AddComponentParameter(14, "Disabled", this.Disabled);
        builder.AddComponentParameter(15, "Label", "Country");
        builder.AddComponentParameter(16, "Value", this.Value.Country);
        // Country is assigned before `OnCountryChanged`, so the model announced there already
        // holds the new country together with the cleared state.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<CountryModel>(this, async country =>
        {
            this.Value.Country = country;
            await this.OnCountryChanged();
        }));
        builder.AddComponentParameter(18, "ValueExpression", (Expression<Func<CountryModel>>)(() => this.Value.Country));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds one labelled string input. `item` is forwarded to `FormField` under that lowercase
    /// name, and the value and setter travel as closures, so each call yields an independent
    /// fragment.
    /// </summary>
    private RenderFragment RenderStringField(string label, string item, string placeholder, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        return builder =>
        {
            builder.OpenComponent<FormField>(0);
            builder.AddComponentParameter(1, "Label", label);
            builder.AddComponentParameter(2, "item", item);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenComponent<EditorForString>(4);
                field.AddComponentParameter(5, "Disabled", this.Disabled);
                field.AddComponentParameter(6, "Placeholder", placeholder);
                field.AddComponentParameter(7, "Value", value);
                field.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                field.AddComponentParameter(9, "ValueExpression", valueExpression);
                field.CloseComponent();
            }));
            builder.CloseComponent();
        };
    }

    /// <summary>
    /// Clears `State` so that a state picked under the previous country is not kept, then reports
    /// the modified model. Being virtual, derived editors can replace this reaction.
    /// </summary>
    protected virtual async Task OnCountryChanged()
    {
        this.Value.State = null;
        await this.HandleValueChanged(this.Value);
    }
}
