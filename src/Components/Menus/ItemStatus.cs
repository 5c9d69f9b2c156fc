namespace Torrivo.Web.UI.Components.Menus;

public enum ItemStatus
{
    /// <summary>
    /// No status light is shown.
    /// </summary>
    Default,
    /// <summary>
    ///     Provides a yellow status light to indicate a user needs to take action.
    /// </summary>
    HasWarning,
    /// <summary>
    ///     Provides a red status light to indicate a user needs to take action.
    /// </summary>
    HasError,
    /// <summary>
    ///     Provides a blue status light to indicate a notification.
    /// </summary>
    HasNotification
}
