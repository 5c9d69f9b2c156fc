/*
 * Renders a RangeModel value read-only as a display-for element tagged with the range item type
 * name. It holds one SummaryFor of From when the range is a single value, or labelled From and To
 * parts otherwise.
 */
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Torrivo.Web.UI.Components.Forms.SummaryFor;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

[Authorize]
public class DisplayForRange<TRangeItem> : DisplayFor<RangeModel<TRangeItem>> where TRangeItem : struct
{
	string _summary;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "display-for");
		builder.AddAttribute(1, "type", "range");
		builder.AddAttribute(2, "range-item", typeof(TRangeItem).Name);
		builder.AddAttribute(3, "torrivo-display-for-range");
		if (Value.IsSingleValue())
		{
			builder.OpenComponent<SummaryFor<TRangeItem?>>(4);
			builder.AddAttribute(5, "Value", Value.From);
			builder.CloseComponent();
		}
		else
		{
			// Each end is drawn only when it has a value, so if both are null only the empty
			// wrapper element is rendered.
			if (Value.From.HasValue)
			{
				builder.AddMarkupContent(6, "<span torrivo-display-for-range>From</span>\r\n            ");
				builder.OpenComponent<SummaryFor<TRangeItem?>>(7);
				builder.AddAttribute(8, "Value", Value.From);
				builder.CloseComponent();
			}
			if (Value.To.HasValue)
			{
				builder.AddMarkupContent(9, "<span torrivo-display-for-range>To</span>\r\n            ");
				builder.OpenComponent<SummaryFor<TRangeItem?>>(10);
				builder.AddAttribute(11, "Value", Value.To);
				builder.CloseComponent();
			}
		}
		builder.CloseElement();
	}

	protected override void OnParametersSet()
	{
		// OnParametersSet runs before each render, so a null parameter becomes an empty range and
		// BuildRenderTree can read From and To without null checks.
		Value ??= new();
	}
}
