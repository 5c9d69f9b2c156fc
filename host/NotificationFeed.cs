using Torrivo.Server;
using Torrivo.Web.UI.Services.Notifications;

namespace Torrivo.Web.UI.Host;

/// <summary>
/// The app's notification feed: hands the stand-in server's notifications to the view model that
/// the notification widget shows, once as the app starts.
/// </summary>
public class NotificationFeed(ServerData server, NotificationsViewModel notifications) : IAppInitializationAction
{
	public Task InitializeAsync()
	{
		server.Notifications.ForEach(notifications.AddNotification);
		return Task.CompletedTask;
	}
}
