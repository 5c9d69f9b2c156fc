// Stand-in for Torrivo.Web.UI.Popup's PopupPosition and PopupTriggerType enums.
namespace Torrivo.Web.UI.Popup;

/// <summary>
/// Where the content sits relative to the trigger; written to the content's "position" attribute.
/// </summary>
public enum PopupPosition
{
	BelowRight,
	Above,
	BottomCenter,
}

public enum PopupTriggerType
{
	/// <summary>
	/// Clicking the trigger toggles the content.
	/// </summary>
	Click,
	/// <summary>
	/// The content shows while the mouse is over the trigger or the content.
	/// </summary>
	Hover,
}
