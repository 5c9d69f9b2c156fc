using Torrivo.Web.UI.Components.Forms.EditorFor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

/// <summary>
/// Non-nullable DateTime editor that delegates to the nullable date editor and converts values in
/// both directions.
/// </summary>
[Authorize]
public class EditorForDate : EditorFor<DateTime>
{
    /// <summary>
    /// Should date editor be enabled ? (defaults to true). This is typically for rare circumstances such as setting default values
    /// where date isn't really involved.
    /// </summary>
    [Parameter] public bool WithDate { get; set; } = true;
    [Parameter] public bool WithTime { get; set; }

    /// <summary>
    /// We map over to a nullable form of our editor
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditorForNullableDate>(0);
        builder.AddComponentParameter(1, "WithDate", WithDate);
        builder.AddComponentParameter(2, "WithTime", WithTime);
        builder.AddComponentParameter(3, "Disabled", Disabled);
        builder.AddComponentParameter(4, "FilterField", FilterField);
        builder.AddComponentParameter(5, "Value", _nullableProxy);

        // Important!
        // We use a nullable variant here as a lambda args expression for callback / identification
        // otherwise editors within forms break due to type mismatch
        // this should be fine as we just proxy the value back to this editor in the other direction
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, (value) =>
        {
            _nullableProxy = value;
        }));
        // The expression must target a DateTime? member so the inner editor's field identifier
        // type matches its own value type.
        builder.AddComponentParameter(7, "ValueExpression", (System.Linq.Expressions.Expression<Func<DateTime?>>)(() => _nullableProxy));

        builder.CloseComponent();
    }

    private DateTime? _nullableProxy
    {
        set
        {
            // Clearing the inner editor yields null, which is stored as default(DateTime), not
            // kept as empty.
            Value = value.GetValueOrDefault();
            HandleValueChanged(Value);
        }
        get => Value;
    }
}
