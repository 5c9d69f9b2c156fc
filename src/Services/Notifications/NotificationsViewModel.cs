/*
 * Holds notifications grouped by name and icon, and raises PropertyChanged for Groups each time a
 * notification is added so that bound views can refresh.
 */
using Torrivo.Web.Shared.Models.Notifications;
using Torrivo.Web.UI.Models.Notifications;
using System.ComponentModel;

namespace Torrivo.Web.UI.Services.Notifications;

public class NotificationsViewModel : INotifyPropertyChanged
{
    public List<NotificationGroupModel> Groups { get; private set; } = [];

    public event PropertyChangedEventHandler? PropertyChanged;

    public virtual Task InitialiseAsync()
    {
        return Task.CompletedTask;
    }

    public virtual void AddNotification(NotificationModel newNotification)
    {
        // Groups match on both name and icon, so the same name with a different icon creates a
        // separate group.
        var group = Groups.FirstOrDefault(g => g.GroupName == newNotification.GroupName && g.GroupIcon == newNotification.GroupIcon);

        if (group == null)
        {
            group = new NotificationGroupModel
            {
                GroupName = newNotification.GroupName,
                GroupIcon = newNotification.GroupIcon
            };

            Groups.Add(group);
        }

        group.Notifications.Add(newNotification);
        // The same list instance is kept, so the event signals only that its contents changed.
        PropertyChanged?.Invoke(this, new(nameof(Groups)));
    }
}
