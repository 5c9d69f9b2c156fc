using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.AutoPages;

/// <summary>
/// Opens auto pages inside Blazored modal dialogs and awaits the dialog's result.
/// </summary>
public class AutoPageModalService
{
    private readonly NavigationManager _navigationManager;
    private readonly IModalService _modalService;

    public AutoPageModalService(NavigationManager navigationManager, IModalService modalService)
    {
        _navigationManager = navigationManager;
        _modalService = modalService;
    }

    /// <summary>
    /// Opens the display page component in a modal window.
    /// </summary>
    /// <typeparam name="TDisplayPage">The type of the display page component.</typeparam>
    /// <param name="id">The identifier passed to the page as its Id parameter.</param>
    /// <param name="title">The title of the modal (default is an empty string).</param>
    /// <returns>A task representing the asynchronous operation, with the result of the modal dialog.</returns>
    public async Task<ModalResult> ShowDisplayPageModal<TDisplayPage>(Guid id, string title = "")
        where TDisplayPage : IComponent
    {
        // The page receives the id through a parameter named "Id", so the component must declare a
        // matching Id parameter.
        var modalParams = GetModalParameters(id);
        // Completes only when the modal closes, returning the result the page closed it with.
        return await _modalService.Show<TDisplayPage>(title, modalParams).Result;
    }

    /// <summary>
    /// Opens the display page component in a modal window.
    /// </summary>
    /// <typeparam name="TDisplayPage">The type of the display page component.</typeparam>
    /// <param name="title">The title of the modal (default is an empty string).</param>
    /// <returns>A task representing the asynchronous operation, with the result of the modal dialog.</returns>
    public async Task<ModalResult> ShowDisplayPageModal<TDisplayPage>(string title = "")
        where TDisplayPage : IComponent
    {
        // Without an id the page gets no parameters and has to work out its own content.
        return await _modalService.Show<TDisplayPage>(title).Result;
    }

    /// <summary>
    /// Opens the list page component in a modal window.
    /// </summary>
    /// <typeparam name="TListPage">The type of the list page component.</typeparam>
    /// <param name="title">The title of the modal (default is an empty string).</param>
    /// <returns>A task representing the asynchronous operation, with the result of the modal dialog.</returns>
    public async Task<ModalResult> ShowListPageModal<TListPage>(string title = "")
        where TListPage : IComponent
    {
        return await _modalService.Show<TListPage>(title).Result;
    }

    /// <summary>
    /// Opens the insert page component in a modal window.
    /// </summary>
    /// <typeparam name="TInsertPage">The type of the insert page component.</typeparam>
    /// <param name="title">The title of the modal (default is an empty string).</param>
    /// <returns>A task representing the asynchronous operation, with the result of the modal dialog.</returns>
    public async Task<ModalResult> ShowInsertPageModal<TInsertPage>(string title = "")
        where TInsertPage : IComponent
    {
        return await _modalService.Show<TInsertPage>(title).Result;
    }

    /// <summary>
    /// Opens the update page component in a modal window.
    /// </summary>
    /// <typeparam name="TUpdatePage">The type of the update page component.</typeparam>
    /// <param name="id">The identifier passed to the page as its Id parameter.</param>
    /// <param name="title">The title of the modal (default is an empty string).</param>
    /// <returns>A task representing the asynchronous operation, with the result of the modal dialog.</returns>
    public async Task<ModalResult> ShowUpdatePageModal<TUpdatePage>(Guid id, string title = "")
        where TUpdatePage : IComponent
    {
        // Same "Id" parameter contract as the display page overload.
        var modalParams = GetModalParameters(id);
        return await _modalService.Show<TUpdatePage>(title, modalParams).Result;
    }

    /// <summary>
    /// Opens the update page component in a modal window.
    /// </summary>
    /// <typeparam name="TUpdatePage">The type of the update page component.</typeparam>
    /// <param name="title">The title of the modal (default is an empty string).</param>
    /// <returns>A task representing the asynchronous operation, with the result of the modal dialog.</returns>
    public async Task<ModalResult> ShowUpdatePageModal<TUpdatePage>(string title = "")
        where TUpdatePage : IComponent
    {
        return await _modalService.Show<TUpdatePage>(title).Result;
    }

    /// <summary>
    /// Builds the single "Id" parameter shared by the display and update overloads.
    /// </summary>
    private ModalParameters GetModalParameters(Guid id)
    {
        var modalParams = new ModalParameters();
        modalParams.Add("Id", id);
        return modalParams;
    }
}
