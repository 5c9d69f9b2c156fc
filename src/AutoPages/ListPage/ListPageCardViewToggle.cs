using Torrivo.Web.UI.Components.Forms;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.ListPage;

/// <summary>
/// Two-icon toggle between list and card views; the icons mark which view is active.
/// </summary>
[Authorize]
public class ListPageCardViewToggle : ComponentBase
{
	[Parameter] public bool UseCardView { get; set; }

	[Parameter] public EventCallback<bool> UseCardViewChanged { get; set; }

	private string _getGridIconClass()
	{
		// The grid icon is selected when UseCardView is true; the list icon does the opposite, so
		// exactly one is always selected.
		return $"fa-solid fa-grid-2{(UseCardView ? " selected" : " unselected")}";
	}

	private string _getListIconClass()
	{
		return $"fa-solid fa-list{(UseCardView ? " unselected" : " selected")}";
	}

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		{
			// List icon, then toggle, then grid icon: the toggle's off state sits next to the list
			// icon and its on state next to the grid icon.
			__builder.OpenElement(0, "editor-for");
			__builder.AddAttribute(1, "type", "list-view-toggle");
			__builder.AddAttribute(2, "torrivo-list-page-card-view-toggle");
			__builder.OpenElement(3, "i");
			__builder.AddAttribute(4, "class", _getListIconClass());
			__builder.AddAttribute(5, "torrivo-list-page-card-view-toggle");
			__builder.CloseElement();
			__builder.AddMarkupContent(6, "\r\n\t");
			__builder.OpenComponent<EditorForBool>(7);
			__builder.AddComponentParameter(8, "DisplayType", BoolFieldDisplayType.Toggle);
			__builder.AddComponentParameter(9, "Value", UseCardView);
			// The new value is only passed to UseCardViewChanged; the parent must set UseCardView
			// back for the icons to follow.
			__builder.AddComponentParameter(10, "ValueChanged",
				EventCallback.Factory.Create<bool>(this, UseCardViewChanged));
			__builder.CloseComponent();
			__builder.AddMarkupContent(11, "\r\n\t");
			__builder.OpenElement(12, "i");
			__builder.AddAttribute(13, "class", _getGridIconClass());
			__builder.AddAttribute(14, "torrivo-list-page-card-view-toggle");
			__builder.CloseElement();
			__builder.CloseElement();
		}
	}
}
