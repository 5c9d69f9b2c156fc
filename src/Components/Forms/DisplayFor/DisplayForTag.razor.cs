/*
 * Renders a tag value as a display-for element whose background is the tag's colour code and whose
 * text colour comes from ContrastColorService, with the tag name in a span.
 */
using Torrivo.Web.Shared.Models.Tags;
using Torrivo.Web.UI.Services;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

[Authorize]
public class DisplayForTag : DisplayFor<TagModel>
{

	[Inject]
	private ContrastColorService _contrastColorService { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "display-for");
		builder.AddAttribute(1, "type", "tag");
		// With no colour code, or a null Value, the style is empty and the contrast service is not
		// called.
		builder.AddAttribute(2, "style", string.IsNullOrEmpty(Value?.ColourWebCode) ? "" : $"background-color: {Value.ColourWebCode}; color: {_contrastColorService.GetContrastTextColor(Value.ColourWebCode)};");
		builder.AddAttribute(3, "torrivo-display-for-tag");
		builder.OpenElement(4, "span");
		builder.AddAttribute(5, "torrivo-display-for-tag");
		builder.AddContent(6, Value?.Name);
		builder.CloseElement();
		builder.CloseElement();
	}
}
