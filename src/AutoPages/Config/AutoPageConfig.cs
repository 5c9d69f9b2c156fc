/*
 * Collects list and display page settings through a fluent API and registers each one in DI. The
 * registration uses a closed generic type for each page, such as ListPageConfig<TPage>. Subclasses
 * make their fluent calls inside Initialise, which ConfigureContainer runs before it walks the
 * collected configs. Each config object is shared as a singleton.
 */
using Torrivo.DependencyInjection;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;

namespace Torrivo.Web.UI.AutoPages.Config;

/// <summary>
/// Configuration for the auto pages.
/// </summary>
public abstract class AutoPageConfig : IServiceRegistry
{
	/// <summary>
	/// Filled only by ForListPage and ForDisplayPage.
	/// </summary>
	public List<IAutoPageConfig> AutoPageConfigs { get; } = new();
	
	/// <summary>
	/// Initalise the configuration
	/// </summary>
	public abstract void Initialise();

	#region fluent API methods
	
	public ListPageFluentConfig<TListPage> ForListPage<TListPage>()
	{
		var config = new ListPageConfig<TListPage>();
		var fluentConfig = new ListPageFluentConfig<TListPage>(config);
		AutoPageConfigs.Add(config);
		return fluentConfig;
	}
	
	public DisplayPageFluentConfig<TDisplayPage> ForDisplayPage<TDisplayPage>()
	{
		var config = new DisplayPageConfig<TDisplayPage>();
		config.DisplayPageType = typeof(TDisplayPage);
		var fluentConfig = new DisplayPageFluentConfig<TDisplayPage>(config);
		AutoPageConfigs.Add(config);
		return fluentConfig;
	}
	
	#endregion

	/// <summary>
	/// Configure the container with services.
	/// </summary>
	public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
	{
		// Must run first, because AutoPageConfigs is empty until Initialise makes its fluent
		// calls.
		Initialise();
		foreach (var cfg in AutoPageConfigs)
		{
			switch (cfg)
			{
				// Each config must have been created as its generic subclass. Any other
				// IAutoPageConfig falls through the switch and is not registered.
				case ListPageConfig lc:
					ConfigureListPage(services, lc);
					break;
				case DisplayPageConfig dc:
					ConfigureDisplayPage(services, dc);
					break;
			}
		}
	}

	private void ConfigureListPage(IServiceCollection services, ListPageConfig config)
	{
		if (config.ListPageType == null)
		{
			throw new Exception("'ListPageConfig' must have 'ListPageType' to be configured correctly.");
		}

		// The service type is built from the page type, so a page that injects
		// ListPageConfig<MyPage> receives this exact instance. If the same page is configured
		// twice, both are registered, and a single resolve returns the last one.
		services.AddSingleton(typeof(ListPageConfig<>).MakeGenericType(config.ListPageType),
		                      sp => config);
	}
	
	private void ConfigureDisplayPage(IServiceCollection services, DisplayPageConfig config)
	{
		if (config.DisplayPageType == null)
		{
			throw new Exception("'DisplayPageConfig' must have 'DisplayPageType' to be configured correctly.");
		}

		services.AddSingleton(typeof(DisplayPageConfig<>).MakeGenericType(config.DisplayPageType),
		                      sp => config);
	}
}
