/*
 * Renders a switch between list and card views: a list icon, a boolean toggle bound to
 * UseCardView, and a grid icon. The toggle passes its new value straight to UseCardViewChanged, so
 * a parent using two-way binding owns the state, and the icons only mark which side is selected.
 */
using Torrivo.Web.UI.Components.Forms;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class ListPageCardViewToggle : ComponentBase
{
	[Parameter] public bool UseCardView { get; set; }

	[Parameter] public EventCallback<bool> UseCardViewChanged { get; set; }

	private string GetGridIconClass()
	{
		// When UseCardView is true the grid icon gets "selected" and the list icon gets
		// "unselected"; when it is false the two are reversed.
		return $"fa-solid fa-grid-2{(UseCardView ? " selected" : " unselected")}";
	}

	private string GetListIconClass()
	{
		return $"fa-solid fa-list{(UseCardView ? " unselected" : " selected")}";
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "editor-for");
		builder.AddAttribute(1, "type", "list-view-toggle");
		builder.AddAttribute(2, "torrivo-list-page-card-view-toggle");
		builder.OpenElement(3, "i");
		builder.AddAttribute(4, "class", GetListIconClass());
		builder.AddAttribute(5, "torrivo-list-page-card-view-toggle");
		builder.CloseElement();
		builder.AddMarkupContent(6, "\r\n\t");
		builder.OpenComponent<EditorForBool>(7);
		builder.AddComponentParameter(8, "DisplayType", BoolFieldDisplayType.Toggle);
		builder.AddComponentParameter(9, "Value", UseCardView);
		builder.AddComponentParameter(10, "ValueChanged",
			EventCallback.Factory.Create<bool>(this, UseCardViewChanged));
		builder.CloseComponent();
		builder.AddMarkupContent(11, "\r\n\t");
		builder.OpenElement(12, "i");
		builder.AddAttribute(13, "class", GetGridIconClass());
		builder.AddAttribute(14, "torrivo-list-page-card-view-toggle");
		builder.CloseElement();
		builder.CloseElement();
	}
}
