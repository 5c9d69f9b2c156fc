/*
 * Edits an enum-typed value either as a list of radio options or as a dropdown, chosen by
 * DisplayType. The options are the values returned by EnumExtensions.GetValues, labelled by their
 * display name and, for radios, described by their description. Both paths send the chosen value
 * through HandleValueChanged. Any DisplayType other than Radio or DropDown throws while rendering.
 */
using System.Linq.Expressions;
using Torrivo.Utilities;
using Torrivo.Web.UI.Components.Select;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForEnum<TEnum> : EditorFor<TEnum>
{
    [Parameter]
    public EnumFieldDisplayType DisplayType { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", "enum");
        builder.AddAttribute(3, "torrivo-editor-for-enum");

        switch (DisplayType)
        {
            case EnumFieldDisplayType.Radio:
                // Each loop pass reuses sequence numbers 4 to 10, so one EditorForRadioOption is
                // rendered per enum value, and all of them receive the same current Value to
                // compare against.
                foreach (var option in GetEnumOptions())
                {
                    builder.OpenComponent<EditorForRadioOption<TEnum>>(4);
                    builder.AddComponentParameter(5, "RadioOption", option);
                    builder.AddComponentParameter(6, "Label", GetEnumLabel(option));
                    builder.AddComponentParameter(7, "Description", GetEnumDescription(option));
                    builder.AddComponentParameter(8, "Value", Value);
                    // The callback ignores the argument it receives and passes the option captured
                    // for this pass, so selecting a radio always reports that radio's own enum
                    // value.
                    builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<TEnum>(this, () => HandleValueChanged(option)));
                    builder.AddComponentParameter(10, "Disabled", Disabled);
                    builder.CloseComponent();
                }
                break;

            case EnumFieldDisplayType.DropDown:
                RenderFragment<TEnum> itemTemplate = context => itemBuilder =>
                {
                    itemBuilder.AddContent(17, GetEnumLabel(context));
                };

                builder.OpenComponent<DropdownSelect<TEnum>>(11);
                builder.AddComponentParameter(12, "Value", Value);
                builder.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<TEnum>(this, opt => HandleValueChanged(opt)));
                // The dropdown offers an empty choice only when TEnum is a nullable enum, so a
                // non-nullable enum cannot be cleared through it.
                builder.AddComponentParameter(14, "AllowEmpty", EnumExtensions.IsNullableEnum(typeof(TEnum)));
                builder.AddComponentParameter(15, "Options", GetEnumOptions());
                builder.AddAttribute(16, "ItemTemplate", itemTemplate);
                builder.CloseComponent();
                break;

            default:
                throw new NotImplementedException($"Unexpected value '{DisplayType}' for DisplayType");
        }

        builder.CloseElement();
    }

    private List<TEnum> GetEnumOptions() => EnumExtensions.GetValues<TEnum>();

    private string GetEnumDescription(TEnum enumValue) => enumValue.GetDescription();
    
    private string GetEnumLabel(TEnum enumValue) => enumValue.GetDisplayName();
}
