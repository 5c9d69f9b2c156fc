/*
 * Registers the UI layer's services with three lifetimes. Singletons such as UIGlobalConfig, the
 * palette and metadata providers, UserAvatarCache and DialogService have one instance for the
 * whole container. Scoped services such as the message box, confirmation, navigation and
 * notification services get one instance per scope. Transient ones such as the data sources,
 * editor wrapper and download helpers are created anew on every resolve.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Blazored.Modal;
using Torrivo.DependencyInjection;
using Torrivo.Web.UI.Components.Forms;
using Torrivo.Web.UI.Components.Forms.Config;
using Torrivo.Web.UI.Dialog;
using Torrivo.Web.UI.WindowUtilities;
using Torrivo.Web.UI.Services;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Components;
using Torrivo.Web.UI.Components.Menus;
using Torrivo.Common.Avatars;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Web.Shared.Models.Seeding;
using Torrivo.Web.UI.Pages.Seeding;
using Torrivo.Web.UI.Components.Forms.EntitySelect;
using Torrivo.Web.UI.Services.HtmlEditor;
using Torrivo.Web.UI.Services.HtmlEditor.Quill;
using Torrivo.Web.UI.Components.Avatars;
using Torrivo.Web.UI.Services.Documents;
using Torrivo.Web.UI.Components.Forms.EditorFor.ThemePalette;
using Torrivo.Web.UI.Components.Dialogs.MessageBox;
using Torrivo.Web.Shared.Models.Snippets;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.UI.Components.Documents;
using Torrivo.Web.UI.Security;
using Torrivo.Web.UI.Services.Navigation;
using Torrivo.Web.UI.Services.Notifications;

namespace Torrivo.Web.UI.Config;

public class ServiceRegistry : IServiceRegistry
{
	public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
	{
		services.AddAllAsScoped<IAppInitializationAction>();

		// One instance, so the values UISetup writes reach TorrivoApp and the layout.
		services.AddSingleton<UIGlobalConfig>();

		services.AddTorrivoDialog();
		services.AddTorrivoWindowSizeService();

		services.AddAllAsScoped<IPropertyComponentMetadataCreator>();

		services.AddSingleton<PropertyComponentMetadataProvider>();
		// This is an open generic registration, so each closed type gets its own singleton;
		// ModelPropertyDisplayProvider<AvailableSeedModel> is separate from the provider for any
		// other model.
		services.AddSingleton(typeof(ModelPropertyDisplayProvider<>));

		services.AddBlazoredModal();

		services.AddSingleton<DialogService>();
		// Blazor takes IComponentActivator from the container when one is registered, so this
		// changes how every component instance is created.
		services.AddScoped<IComponentActivator, ServiceProviderComponentActivator>();

		services.AddSingleton<IMenuModelProvider, MenuModelProvider>();
		services.AddAllAsTransient(typeof(MenuItemComponentBase<>));

		services.AddSingleton<IIconPaletteProvider, DefaultIconPaletteProvider>();
		services.AddSingleton<IColorPaletteProvider, DefaultColorPaletteProvider>();

		// Binds by the closed context type, so a request for AvailableSeedModel list item actions
		// resolves to SeedListItemActionProvider.
		services.AddScoped<IActionProvider<ListItemModelActionContext<AvailableSeedModel>>, SeedListItemActionProvider>();
		

		services.AddAllAsTransient(typeof(SelectForFooter<>));

		services.AddTransient<IHtmlEditorWrapper, QuillHtmlEditorWrapper>();

		services.AddSingleton<UserAvatarCache>();


		services.AddScoped<IConfirmationPromptService, ConfirmationPromptService>();

		services.AddScoped<MessageBoxService>();

		services.AddTransient<IDownloadHelper, DownloadHelper>();
		services.AddTransient<ByteUploadClient>();

		// Each component that injects a data source gets its own.
		services.AddTransient(typeof(PageableListDataSource<,>));
		services.AddTransient(typeof(PageableSelectDataSource<>));
		services.AddTransient(typeof(DisplayDataSource<>));

		services.AddSingleton<ContrastColorService>();
		services.AddScoped<NavigationManagerSerializer>();
		services.AddScoped<NotificationsViewModel>();
		services.AddScoped<TenantRouteContextProvider>();
	}
}
