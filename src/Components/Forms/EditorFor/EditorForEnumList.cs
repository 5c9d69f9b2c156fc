/*
 * Edits a list of enum values with a multi-select dropdown that offers every value of TEnum.
 * Selection changes go through HandleValueChanged, so ValueChanged fires and the edit context
 * field is notified.
 */
using Torrivo.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

/// <summary>
/// Convenient extensions for rendering a dropdown HTML component to select an enum option from a specific Enum type
/// </summary>
[Authorize]
public class EditorForEnumList<TEnum> : EditorFor<List<TEnum>> where TEnum : struct, Enum
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for-enum-multi");
        builder.OpenComponent<Components.Select.DropdownMultiSelect<TEnum>>(1);
        builder.AddComponentParameter(2, "ChosenOptions", Value);
        builder.AddComponentParameter(3, "Options", GetEnumOptions());
        builder.AddComponentParameter(4, "ChosenOptionsChanged", EventCallback.Factory.Create<List<TEnum>>(this, (List<TEnum> opt) =>
        {
            return HandleValueChanged(opt);
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        // A null Value becomes an empty list before rendering, so the dropdown always receives a
        // list; this substitution is not reported through ValueChanged.
        if (Value == null)
        {
            Value = new List<TEnum>();
        }
    }

    private List<TEnum> GetEnumOptions()
    {
        return EnumExtensions.GetValues<TEnum>();
    }
}
