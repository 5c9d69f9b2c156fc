/*
 * Display page settings; the generic subclass gives each page its own service type.
 */
namespace Torrivo.Web.UI.AutoPages.Config;

public class DisplayPageConfig : IAutoPageConfig
{
	public Type? DisplayPageType { get; set; }
	
	public bool UseModalDisplay { get; set; }
}

public class DisplayPageConfig<TDisplayPage> : DisplayPageConfig
{ }
