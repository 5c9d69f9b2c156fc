// Stand-in for the maker's Torrivo.Web.Shared assembly: the notification model.
namespace Torrivo.Web.Shared.Models.Notifications;

/// <summary>
/// One notification; notifications with the same group name and icon are shown together.
/// </summary>
public class NotificationModel
{
	/// <summary>
	/// Local time, since the UI compares it with DateTime.Now.
	/// </summary>
	public DateTime Time { get; set; }

	public string Instigator { get; set; } = "";

	public string Message { get; set; } = "";

	public bool ActedOn { get; set; }

	public string GroupName { get; set; } = "";

	public string GroupIcon { get; set; } = "";
}
