/*
 * Edits a nullable DateTime through a date input, a time input, or both, selected by WithDate and
 * WithTime. Each input binds to its own proxy property, which reads the whole Value and, on write,
 * merges only its own part into it. The date proxy keeps the current time of day, and the time
 * proxy keeps the current date. OnParametersSet gives the time input a distinct id so both inputs
 * can coexist.
 */
using System.Globalization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForNullableDate : EditorFor<DateTime?>
{
    [Parameter]
    public bool WithTime { get; set; } = false;
    
    [Parameter]
    public bool WithDate { get; set; } = true;
    
    private bool _dateAndTime => WithTime && WithDate;

    private string _timeInputId;
    
    private DateTime? _timeProxy
    {
        get => Value;
        set
        {
            // Clearing either input clears the whole value.
            if (value is null)
            {
                HandleValueChanged(value);
                return;
            }

            // With no current value, today's date is the base, so entering only a time such as
            // 14:30 yields today at 14:30.
            Value = Value ?? DateTime.Today;
            Value = Value.Value.Date + value.Value.TimeOfDay;

            HandleValueChanged(Value);
        }
    }
    
    private DateTime? _dateProxy
    {
        get => Value;
        set
        {
            if (value is null)
            {
                HandleValueChanged(value);
                return;
            }

            Value = Value ?? DateTime.Today;
            // Takes the date from the input and the time of day from the current value. A current
            // 14:30 survives a date change, and an empty editor gets midnight because
            // DateTime.Today has no time part.
            Value = value.Value.Date + Value.Value.TimeOfDay;
            
            HandleValueChanged(Value);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", "date-time");
        builder.AddAttribute(3, "date-and-time", _dateAndTime);
        builder.AddAttribute(4, "torrivo-editor-for-nullable-date");

        if (WithDate)
        {
            builder.OpenElement(5, "input");
            builder.AddAttribute(6, "id", _inputId);
            builder.AddAttribute(7, "type", "date");
            builder.AddAttribute(8, "disabled", Disabled);
            // Invariant culture and the yyyy-MM-dd pattern match the value format of an HTML date
            // input, whatever the user's culture.
            builder.AddAttribute(9, "value", BindConverter.FormatValue(_dateProxy, "yyyy-MM-dd", CultureInfo.InvariantCulture));
            builder.AddAttribute(10, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime? value) => _dateProxy = value, _dateProxy, "yyyy-MM-dd", CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(11, "torrivo-editor-for-nullable-date");
            builder.CloseElement();
        }

        if (WithTime)
        {
            builder.OpenElement(12, "input");
            builder.AddAttribute(13, "id", _timeInputId);
            builder.AddAttribute(14, "type", "time");
            builder.AddAttribute(15, "disabled", Disabled);
            builder.AddAttribute(16, "value", BindConverter.FormatValue(_timeProxy, "HH:mm:ss", CultureInfo.InvariantCulture));
            builder.AddAttribute(17, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime? value) => _timeProxy = value, _timeProxy, "HH:mm:ss", CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(18, "torrivo-editor-for-nullable-date");
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// The time input gets its own id, derived from _inputId, when both inputs are shown, and
    /// _inputId itself when it is shown alone.
    /// </summary>
    protected override void OnParametersSet()
    {
        // For example, an _inputId of "start" gives the time input "start-time". When both inputs
        // show but _inputId is empty, or only the date shows, _timeInputId keeps whatever it held
        // before.
        if (_dateAndTime && !string.IsNullOrEmpty(_inputId))
        {
            _timeInputId = _inputId + "-time";
        }
        else if (!WithDate)
        {
            _timeInputId = _inputId;
        }
    }
}
