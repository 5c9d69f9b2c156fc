/*
 * Renders one notification group. When the group holds more than two notifications it shows a
 * header with icon, name, count and an expand toggle. Below that sits the newest notification,
 * always visible, then the rest in a container whose "show" class follows Group.ShowAllItems, then
 * a show-more/show-less toggle. Groups of two or fewer render their items directly, in stored
 * order, and each item shows its own source. The expanded flag is kept on the group model rather
 * than in this component.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Torrivo.Web.Shared.Models.Notifications;
using Torrivo.Web.UI.Models.Notifications;

namespace Torrivo.Web.UI.Components.Notifications;

[Authorize]
public class NotificationItemGroup : ComponentBase
{
    //Properties
    [Parameter] public NotificationGroupModel Group { get; set; }

    /// <summary>
    /// Sorted newest first and re-evaluated on every access. It is null when Group or its
    /// Notifications list is null.
    /// </summary>
    private IEnumerable<NotificationModel>? OrderedItems => Group?.Notifications?.OrderByDescending(n => n.Time);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "notification-group");
        // Three or more notifications collapse the group, matching NotificationItem's grouped
        // threshold.
        builder.AddAttribute(1, "collapse", Group.Notifications.Count > 2);
        builder.AddAttribute(2, "torrivo-notification-item-group");

        if (Group.Notifications.Count > 2)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "group-header");
            builder.AddAttribute(5, "torrivo-notification-item-group");
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "class", Group.GroupIcon);
            builder.AddAttribute(8, "torrivo-notification-item-group");
            builder.CloseElement();
            builder.AddMarkupContent(9, "\r\n\t\t\t");
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "torrivo-notification-item-group");
            builder.AddContent(12, Group.GroupName);
            builder.CloseElement();
            builder.AddMarkupContent(13, "\r\n\t\t\t");
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "class", "count");
            builder.AddAttribute(16, "torrivo-notification-item-group");
            builder.AddContent(17, Group.Notifications.Count);
            builder.CloseElement();
            builder.AddMarkupContent(18, "\r\n\r\n\t\t\t<div class=\"attention-indicator\" torrivo-notification-item-group></div>\r\n\r\n\r\n\t\t\t");
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "expanded-indicator");
            // The handler only flips the flag on the model. Because the callback's receiver is
            // this component, Blazor re-renders it afterwards, and the header class and the
            // container's "show" class update.
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                Group.ShowAllItems = !Group.ShowAllItems;
            }));
            builder.AddAttribute(22, "torrivo-notification-item-group");
            builder.OpenElement(23, "span");
            builder.AddAttribute(24, "class", Group.ShowAllItems ? "expanded" : "collapsed");
            builder.AddAttribute(25, "torrivo-notification-item-group");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<NotificationItem>(26);
            // The first element in descending order is the newest. The count check above
            // guarantees the sequence is non-empty, so First cannot throw here.
            builder.AddComponentParameter(27, "Item", OrderedItems.First());
            builder.AddComponentParameter(28, "ParentGroup", Group);
            builder.CloseComponent();

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "group-items " + (Group.ShowAllItems ? "show" : ""));
            builder.AddAttribute(31, "torrivo-notification-item-group");
            // Skip(1) re-sorts and yields every notification except the newest, which is already
            // rendered above.
            foreach (var notification in OrderedItems.Skip(1))
            {
                builder.OpenComponent<NotificationItem>(32);
                builder.AddComponentParameter(33, "Item", notification);
                builder.AddComponentParameter(34, "ParentGroup", Group);
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "notification-toggle " + (Group.ShowAllItems ? "show-less" : "show-more"));
            // Does the same as the header indicator, so either control expands or collapses the
            // group.
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                Group.ShowAllItems = !Group.ShowAllItems;
            }));
            builder.AddAttribute(38, "torrivo-notification-item-group");
            builder.AddMarkupContent(39, "<span torrivo-notification-item-group></span>");
            builder.CloseElement();
        }
        else
        {
            // Small groups are rendered unsorted, in the list's own order.
            foreach (var notification in Group.Notifications)
            {
                builder.OpenComponent<NotificationItem>(40);
                builder.AddComponentParameter(41, "Item", notification);
                builder.AddComponentParameter(42, "ParentGroup", Group);
                builder.CloseComponent();
            }
        }

        builder.CloseElement();
    }
}
