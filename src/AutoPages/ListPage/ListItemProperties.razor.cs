/*
 * Renders the property rows of one list item in the order the property provider lists them. Each
 * row is a container tagged with the property name, a label from the component metadata followed
 * by a colon, and a ListItemProperty that renders the value.
 */
using Torrivo.Utilities;
using Torrivo.Web.UI.AutoPages.ListPage.Services;
using Torrivo.Web.UI.Components.Forms.Config;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class ListItemProperties<TListModel> : ComponentBase
{
    [Parameter]
    public ListItemMode ViewType { get; set; }

    [Parameter]
    public TListModel Item { get; set; }
    
    [Inject]
    private PropertyComponentMetadataProvider _propertyComponentMetadataProvider { get; set; }

    [Inject]
    private IListItemPropertyProvider<TListModel> _listItemPropertyProvider { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers repeat on every pass of the loop, as Blazor expects for loop bodies.
        foreach (var property in _listItemPropertyProvider.ListItemProperties())
        {
            var metadata = _propertyComponentMetadataProvider.GetPropertyComponentMetadata(property);

            builder.OpenElement(0, "item-property-container");
            builder.AddAttribute(1, "property", property.Name.cssformat());

            // Only card mode shows labels. Other view modes render the values alone.
            if (ViewType == ListItemMode.Card)
            {
                builder.OpenElement(2, "label");
                builder.AddContent(3, metadata.Label);
                builder.AddContent(4, ":");
                builder.CloseElement();
            }

            builder.OpenComponent<ListItemProperty<TListModel>>(5);
            builder.AddComponentParameter(6, "Property", property);
            builder.AddComponentParameter(7, "Item", Item);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
