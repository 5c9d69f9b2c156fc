/*
 * Renders a country picker by placing a SelectForEntityModel for CountryModel, filtered by
 * KeywordsFilterModel, inside a country-select element. Value, ValueChanged, ValueExpression and
 * ValueIdentifier from the EditorFor base are passed straight through, so the inner select drives
 * this editor's binding.
 */
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.UI.Components.Forms.EntitySelect;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Addresses;

/// <summary>
/// CountrySelect Razor Component file.
/// </summary>
[Authorize]
public class CountrySelect : Forms.EditorFor.EditorFor<CountryModel> {
	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		builder.OpenElement(0, "country-select");
		builder.OpenComponent<SelectForEntityModel<CountryModel, KeywordsFilterModel>>(1);
		builder.AddComponentParameter(2, "Value", Value);
		// ValueChanged is wrapped in an event callback with this component as its receiver.
		builder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<CountryModel>(this, ValueChanged));
		builder.AddComponentParameter(4, "ValueExpression", ValueExpression);
		builder.AddComponentParameter(5, "ValueIdentifier", ValueIdentifier);
		builder.CloseComponent();
		builder.CloseElement();
	}
}
