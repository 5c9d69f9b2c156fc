namespace Torrivo.Web.UI.AutoPages.Config;

public class DisplayPageFluentConfig<TPage>
{
	private readonly DisplayPageConfig _config;

	/// <summary>
	/// Changes are written into the shared instance, which AutoPageConfig has already added to its
	/// list.
	/// </summary>
	public DisplayPageFluentConfig(DisplayPageConfig config)
	{
		_config = config;
	}
	
	#region config specific methods
	
	/// <summary>
	/// Specify whether the related auto page should be displayed in a modal.
	/// </summary>
	public DisplayPageFluentConfig<TPage> UseModalDisplay()
	{
		// There is no call to turn this off again; the default stays false.
		_config.UseModalDisplay = true;
		return this;
	}
	#endregion
}
