/*
 * Renders one notification as a notification-item element in four parts: a source line with the
 * group icon and name, a summary with the instigator in bold followed by the message, a relative
 * age, and an indicator. The source line appears only when the parent group holds two or fewer
 * notifications. That is the same threshold NotificationItemGroup uses, because larger groups show
 * the icon and name once in their own header.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Torrivo.Web.Shared.Models.Notifications;
using Torrivo.Web.UI.Models.Notifications;

namespace Torrivo.Web.UI.Components.Notifications;

[Authorize]
public class NotificationItem : ComponentBase
{
    //Properties
    [Parameter] public NotificationGroupModel? ParentGroup { get; set; }
    [Parameter] public NotificationModel Item { get; set; }


    //Methods
    public string GetAgeString()
    {
        // Age is measured against local DateTime.Now. A Time in the future gives a negative span,
        // which fails every check below and ends in the seconds branch with a count of zero or
        // less.
        TimeSpan timePassed = DateTime.Now - Item.Time;
        
        // These are whole totals truncated toward zero, not clock components. For example, 1 day 5
        // hours gives days = 1, which returns "1 day ago", and 90 minutes gives hours = 1, which
        // returns "1 hour ago".
        int timePassedDays = (int)timePassed.TotalDays;
        int timePassedHours = (int)timePassed.TotalHours;
        int timePassedMinutes = (int)timePassed.TotalMinutes;
        // The seconds branch runs only when less than a minute has passed, so the modulo leaves
        // the value unchanged there.
        int timePassedSeconds = ((int)timePassed.TotalSeconds) % 60;

        if (timePassedDays > 1)
            return $"{timePassedDays} days ago";

        if (timePassedDays == 1)
            return $"{timePassedDays} day ago";

        if (timePassedHours > 1)
            return $"{timePassedHours} hours ago";

        if (timePassedHours == 1)
            return $"{timePassedHours} hour ago";

        if (timePassedMinutes > 1)
            return $"{timePassedMinutes} minutes ago";

        if (timePassedMinutes == 1)
            return $"{timePassedMinutes} minute ago";

        return $"{timePassedSeconds} seconds ago";
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "notification-item");
        // With more than two notifications the item is marked grouped and leaves the group's
        // header to show its source. For example, a group of 3 gives grouped = true and no source
        // div.
        builder.AddAttribute(1, "grouped", ParentGroup?.Notifications?.Count > 2);
        builder.AddAttribute(2, "torrivo-notification-item");

        if (ParentGroup.Notifications.Count <= 2)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "notification-source");
            builder.AddAttribute(5, "torrivo-notification-item");
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "class", ParentGroup.GroupIcon);
            builder.AddAttribute(8, "torrivo-notification-item");
            builder.CloseElement();
            // Literal whitespace between the icon span and the name span.
            builder.AddMarkupContent(9, "\r\n\t\t\t");
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "torrivo-notification-item");
            builder.AddContent(12, ParentGroup.GroupName);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "notification-summary");
        builder.AddAttribute(15, "torrivo-notification-item");
        builder.OpenElement(16, "span");
        builder.AddAttribute(17, "torrivo-notification-item");
        builder.OpenElement(18, "b");
        builder.AddAttribute(19, "torrivo-notification-item");
        builder.AddContent(20, Item.Instigator);
        builder.CloseElement();
        builder.AddContent(21, " ");
        builder.AddContent(22, Item.Message);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "notification-age");
        builder.AddAttribute(26, "torrivo-notification-item");
        builder.OpenElement(27, "span");
        builder.AddAttribute(28, "torrivo-notification-item");
        builder.AddContent(29, GetAgeString());
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(31, "div");
        // The indicator carries the "active" class only while the notification has not been acted
        // on.
        builder.AddAttribute(32, "class", "indicator" + (Item.ActedOn ? "" : " active"));
        builder.AddAttribute(33, "torrivo-notification-item");
        builder.CloseElement();

        builder.CloseElement();
    }
}
