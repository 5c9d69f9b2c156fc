/*
 * Registers the auto-page services and UI components in the dependency injection container.
 * ConfigureContainer first adds the navigation, modal, title, list-item and list-state services,
 * then list, display, update and insert page components, and finally the action provider services.
 * RegisterComponent maps each open generic component base to every open generic type that derives
 * directly from it, then hands the component type to AddAllAsTransient for the remaining
 * registration.
 */
using System.Reflection;
using Torrivo.DependencyInjection;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Web.UI.AutoPages.ActionProviders.Helpers;
using Torrivo.Web.UI.AutoPages.ListPage;
using Torrivo.Web.UI.AutoPages.ListPage.Services;
using Torrivo.Web.UI.AutoPages.DisplayPage;
using Torrivo.Web.Shared.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Torrivo.Web.UI.AutoPages;

public class ServiceRegistry : IServiceRegistry
{
    public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
    {
        services.AddAllAsScoped(typeof(IAutoPageMenuItemProvider));
        services.AddAllAsScoped(typeof(IAutoPageNavigator<>));
        services.AddScoped<AutoPageModalService>();

        // Open generic mappings: a closed request such as IModelPageTitleProvider<OrderModel>
        // resolves to the matching closed default implementation.
        services.AddScoped(typeof(IModelPageTitleProvider<>), typeof(ModelPageTitleProvider<>));
        services.AddScoped(typeof(IListItemTitleProvider<>), typeof(ListItemTitleProvider<>));
        services.AddScoped(typeof(IListItemPropertyProvider<>), typeof(ListItemPropertyProvider<>));
        services.AddScoped(typeof(IListItemOrderOptionsProvider<>), typeof(ListItemOrderOptionsProvider<>));
        // List-state initializers are transient, so each resolution gets a fresh instance, unlike
        // the scoped providers above.
        services.AddAllAsTransient(typeof(ListStateFilterInitializer<,>));
        services.AddAllAsTransient(typeof(ListStateOrderInitializer<>));

        RegisterListPageComponents(services);
        RegisterDisplayPageComponents(services);
        RegisterUpdatePageComponents(services);
        RegisterInsertPageComponents(services);

        RegisterActionProviderServices(services);
    }

    private void RegisterActionProviderServices(IServiceCollection services)
    {
        // Registered before the scan below; with Microsoft dependency injection, when one service
        // type has several registrations, resolving a single instance uses the last one added.
        services.AddTransient(typeof(IActionProvider<>), typeof(ActionProvider<>));

        services.AddAllAsTransient(typeof(IActionProvider<>));
        services.AddAllAsTransient(typeof(AutoDisplayActionHelper<,,>));
        services.AddAllAsTransient(typeof(AutoInsertActionHelper<,,>));
        services.AddAllAsTransient(typeof(AutoListActionHelper<,,>));
        services.AddAllAsTransient(typeof(AutoListItemActionHelper<,,>));
        services.AddAllAsTransient(typeof(AutoListItemActionHelper<,,,>));
        services.AddAllAsTransient(typeof(AutoUpdateActionHelper<,,>));
    }

    private void RegisterListPageComponents(IServiceCollection services)
    {
        RegisterComponent(services, typeof(CascadingListState<,>));
        RegisterComponent(services, typeof(ListPage<,>));

        RegisterComponent(services, typeof(ListActions<>));
        RegisterComponent(services, typeof(ListFilter<>));
        RegisterComponent(services, typeof(ListInfiniteScroller));
        RegisterComponent(services, typeof(ListItem<>));
        RegisterComponent(services, typeof(ListItemActions<>));
        RegisterComponent(services, typeof(ListItemProperties<>));
        RegisterComponent(services, typeof(ListItemProperty<>));
        RegisterComponent(services, typeof(ListItems<>));
        RegisterComponent(services, typeof(ListItemsGridHeader<>));
        RegisterComponent(services, typeof(ListItemsLoading<>));
        RegisterComponent(services, typeof(ListItemsNoData<>));
        RegisterComponent(services, typeof(ListOrderSelect<>));
        RegisterComponent(services, typeof(ListPageTitle<>));
        RegisterComponent(services, typeof(ListPaginator));
    }

    private void RegisterUpdatePageComponents(IServiceCollection services)
    {
        RegisterComponent(services, typeof(EditPage.UpdatePage<>));

        RegisterComponent(services, typeof(EditPage.UpdateActions<>));
        RegisterComponent(services, typeof(EditPage.UpdatePageTitle<>));
    }

    private void RegisterDisplayPageComponents(IServiceCollection services)
    {
        RegisterComponent(services, typeof(DisplayPage.CascadingDisplayState<>));
        RegisterComponent(services, typeof(DisplayPage.DisplayPage<>));

        RegisterComponent(services, typeof(DisplayPage.DisplayActions<>));
        RegisterComponent(services, typeof(DisplayPage.DisplayPageTitle<>));
    }

    private void RegisterInsertPageComponents(IServiceCollection services)
    {
        RegisterComponent(services, typeof(EditPage.InsertPage<>));

        RegisterComponent(services, typeof(EditPage.InsertActions<>));
        RegisterComponent(services, typeof(EditPage.InsertPageTitle<>));
    }

    /// <summary>
    /// With no assemblies passed, every assembly in the root assembly registry is scanned; each
    /// call in this class passes none.
    /// </summary>
    private void RegisterComponent(IServiceCollection services, Type componentType, params Assembly[] assemblies)
    {
        var assembliesToUse = assemblies.Any() ? assemblies : services.GetRootAssemblyRegistry().AllAssemblies;

        if (componentType.IsGenericTypeDefinition)
        {
            // GetTypes loads every type of each assembly and throws ReflectionTypeLoadException if
            // any type in an assembly cannot be loaded.
            var allTypes = assembliesToUse.SelectMany(s => s.GetTypes());

            // Only open generic types whose immediate base type is the given component match; a
            // type deriving through an intermediate class is not found, and private nested types
            // are skipped.
            var componentTypes = allTypes.Where(t =>
                t.IsGenericTypeDefinition
                && !t.IsNestedPrivate
                && t.BaseType?.IsGenericType == true
                && t.BaseType.GetGenericTypeDefinition() == componentType);

            foreach (var foundType in componentTypes)
            {
                // Example: ListItem<> mapped to a class CustomListItem<T> : ListItem<T> means
                // resolving ListItem<X> can yield CustomListItem<X>.
                services.AddTransient(componentType, foundType);
            }
        }

        // Runs for non-generic components too, so types such as ListPaginator are registered only
        // through this call.
        services.AddAllAsTransient(componentType, assembliesToUse?.ToArray());
    }
}
