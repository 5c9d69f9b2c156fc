/*
 * Renders one property value of a list model through a DynamicComponent, whose type and parameters
 * come from the property's summary metadata. The value itself is read from the item by reflection.
 * Parameters are checked for null and the metadata is resolved in SetParametersAsync, before any
 * render uses them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Torrivo.Utilities;
using Torrivo.Web.UI.AutoPages.ListPage.Services;
using Torrivo.Web.UI.Components.Forms.Config;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class ListItemProperty<TListModel> : ComponentBase
{
    [Inject]
    private PropertyComponentMetadataProvider _propertyComponentMetadataProvider { get; set; }

    [Parameter, EditorRequired]
    public PropertyInfo Property { get; set; }

    [Parameter, EditorRequired] 
    public TListModel Item { get; set; }

    private PropertyComponentMetadata componentMetaData;

    public override Task SetParametersAsync(ParameterView parameters)
    {
        // Parameters are assigned here directly. The base call then gets an empty view, so it runs
        // the lifecycle and render without assigning them a second time.
        parameters.SetParameterProperties(this);
        if (Item == null || Property == null)
        {
            var propertyName = Property?.Name ?? "null";
            var itemTypeName = Item?.GetType()?.Name ?? "null";

            // The message names both the item type and the property, with "null" in place of
            // whichever is missing.
            throw new Exception($"{nameof(Item)} and {nameof(Property)} Parameters of {this.GetType()} must not be null. " +
                                $"Recieved Object: '{itemTypeName}' Recieved Property: '{propertyName}'");
        }

        componentMetaData = _propertyComponentMetadataProvider.GetPropertyComponentMetadata(Property);
        return base.SetParametersAsync(ParameterView.Empty);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "list-item-property");
        builder.AddAttribute(1, "property", Property.Name.cssformat());

        // Copies the metadata parameters, so adding Value leaves the shared metadata untouched. A
        // Value key already present in the metadata would make the initializer's Add throw.
        var componentParameters = new Dictionary<string, object>(componentMetaData?.SummaryMetadata.ComponentParameters)
        {
            { "Value", Property?.GetValue(Item) }
        };

        builder.OpenComponent<DynamicComponent>(2);
        builder.AddComponentParameter(3, "Type", componentMetaData?.SummaryMetadata.ComponentType);
        builder.AddComponentParameter(4, "Parameters", componentParameters);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
