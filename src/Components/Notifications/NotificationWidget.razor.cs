/*
 * Renders the notification button and its popup. It initialises the injected
 * NotificationsViewModel and cascades it to everything inside. PopupControl receives a fixed
 * button as its trigger and, as its content, a card listing one NotificationItemGroup per group.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Torrivo.Web.UI.Models.Notifications;
using Torrivo.Web.UI.Services.Notifications;
using Torrivo.Web.UI.Popup;

namespace Torrivo.Web.UI.Components.Notifications;

[Authorize]
public class NotificationWidget : ComponentBase
{
    [Inject] private NotificationsViewModel Notifications { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Blazor can render before this await finishes, so BuildRenderTree may read Groups while
        // initialisation is still in progress.
        await Notifications.InitialiseAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "notification-widget");
        builder.AddAttribute(1, "torrivo-notification-widget");

        builder.OpenComponent<CascadingValue<NotificationsViewModel>>(2);
        builder.AddComponentParameter(3, "Value", Notifications);
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(popupBuilder =>
        {
            popupBuilder.OpenComponent<PopupControl>(5);
            popupBuilder.AddAttribute(6, "Trigger", (RenderFragment<bool>)(context => triggerBuilder =>
            {
                triggerBuilder.AddMarkupContent(7, "<button class=\"widget notification\" torrivo-notification-widget></button>");
            }));
            popupBuilder.AddAttribute(8, "Content", (RenderFragment<PopupControl>)(context => contentBuilder =>
            {
                contentBuilder.OpenElement(9, "notifications-card");
                contentBuilder.AddAttribute(10, "class", "popup-content");
                contentBuilder.AddAttribute(11, "torrivo-notification-widget");
                // Groups are ordered by their most recent notification. For example, a group whose
                // latest item is at 10:20 comes before one whose latest is at 10:05. Each group
                // must hold at least one notification, because Max throws on an empty sequence.
                foreach (var group in Notifications.Groups.OrderByDescending(g => g.Notifications.Max(i => i.Time)))
                {
                    contentBuilder.OpenComponent<NotificationItemGroup>(12);
                    contentBuilder.AddComponentParameter(13, "Group", group);
                    contentBuilder.CloseComponent();
                }
                contentBuilder.CloseElement();
            }));
            popupBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
