/*
 * Builds the addresses of an entity's auto pages from its config's Identifier and navigates to
 * them, or shows the same pages in a modal. Each Show method passes its own name through
 * ShowModal. ShowModal finds the routed page type for this entity and calls the generic
 * AutoPageModalService method of that name with it. The names and overloads of the modal service's
 * methods must therefore match these methods.
 */
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Components;
using Torrivo.Web.Shared.Config;
using Torrivo.Web.UI.AutoPages.DisplayPage;
using Torrivo.Web.UI.AutoPages.EditPage;
using Torrivo.Web.UI.AutoPages.ListPage;

namespace Torrivo.Web.UI.AutoPages;

/// <summary>
/// The entity's pages are at "/{Identifier}/list", "/{Identifier}/display/{id}",
/// "/{Identifier}/insert" and "/{Identifier}/update/{id}"; a modal shows the routed page found by
/// AutoPageTypes.
/// </summary>
public class AutoPageNavigator<TWebEntityConfig> : IAutoPageNavigator<TWebEntityConfig>
    where TWebEntityConfig : IWebEntityConfig
{
    [Torrivo.DependencyInjection.Inject]
    public required TWebEntityConfig WebEntityConfig { protected get; init; }

    [Torrivo.DependencyInjection.Inject]
    public required NavigationManager NavigationManager { protected get; init; }

    [Torrivo.DependencyInjection.Inject]
    public required AutoPageModalService ModalService { protected get; init; }

    [Torrivo.DependencyInjection.Inject]
    public required IServiceProvider Services { protected get; init; }

    public string GetDisplayPageUrl() => Url("display");
    public string GetDisplayPageUrl(Guid id) => Url($"display/{id}");
    public string GetListPageUrl() => Url("list");
    public string GetInsertPageUrl() => Url("insert");
    public string GetUpdatePageUrl() => Url("update");
    public string GetUpdatePageUrl(Guid id) => Url($"update/{id}");
    public void NavigateToDisplayPage() => NavigationManager.NavigateTo(GetDisplayPageUrl());
    public void NavigateToDisplayPage(Guid id) => NavigationManager.NavigateTo(GetDisplayPageUrl(id));
    public void NavigateToListPage() => NavigationManager.NavigateTo(GetListPageUrl());
    public void NavigateToInsertPage() => NavigationManager.NavigateTo(GetInsertPageUrl());
    public void NavigateToUpdatePage() => NavigationManager.NavigateTo(GetUpdatePageUrl());
    public void NavigateToUpdatePage(Guid id) => NavigationManager.NavigateTo(GetUpdatePageUrl(id));
    public Task ShowDisplayPageModal() => ShowModal(typeof(AutoEntityModelDisplayPage<>));
    public Task ShowDisplayPageModal(Guid id) => ShowModal(typeof(AutoEntityModelDisplayPage<>), id);
    public Task ShowListPageModal() => ShowModal(typeof(AutoEntityModelListPage<,>));
    public Task ShowInsertPageModal() => ShowModal(typeof(AutoEntityModelInsertPage<>));
    public Task ShowUpdatePageModal() => ShowModal(typeof(AutoEntityModelUpdatePage<>));
    public Task ShowUpdatePageModal(Guid id) => ShowModal(typeof(AutoEntityModelUpdatePage<>), id);

    /// <summary>
    /// With Identifier "widget", Url($"update/{id}") gives "/widget/update/{id}", the prefix that
    /// AutoPageTypes matches routes against.
    /// </summary>
    private string Url(string page) => $"/{WebEntityConfig.Identifier}/{page}";

    /// <summary>
    /// Calls the AutoPageModalService method of the same name for the entity's page, titled with
    /// the entity's name.
    /// </summary>
    private Task ShowModal(Type autoPage, Guid? id = null, [CallerMemberName] string method = "")
    {
        // First throws when no routed page of this kind belongs to a config of type
        // TWebEntityConfig; the match is on the config's type, not its instance.
        var page = AutoPageTypes.Pages(Services, autoPage).First(p => p.Config is TWebEntityConfig).Page;
        // With an id, the arguments are the id and then the title; without one, only the title.
        // Their count selects the overload below.
        object[] args = id is { } value ? [value, WebEntityConfig.IdentifierUI] : [WebEntityConfig.IdentifierUI];
        // CallerMemberName fills method with the calling Show method's name, e.g.
        // ShowUpdatePageModal. Single throws unless exactly one public method has that name and
        // parameter count.
        var show = typeof(AutoPageModalService).GetMethods().Single(m => m.Name == method && m.GetParameters().Length == args.Length);
        // The method is made generic over the page type found above, and its Task is returned
        // without being awaited.
        return (Task)show.MakeGenericMethod(page).Invoke(ModalService, args)!;
    }
}
