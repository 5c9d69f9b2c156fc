/*
 * A named group of notifications with an icon. The list starts empty, so callers can add items
 * without a null check.
 */
using Torrivo.Web.Shared.Models.Notifications;

namespace Torrivo.Web.UI.Models.Notifications
{
	public class NotificationGroupModel
	{

		public virtual string GroupName { get; set; }
		public virtual string GroupIcon { get; set; }
		public virtual bool ShowAllItems { get; set; }

		public	List<NotificationModel> Notifications { get; set; } = new List<NotificationModel>();
	}
}
