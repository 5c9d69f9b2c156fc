/*
 * Renders one entry of an entity list as a custom list-item element and passes the EntityListItem
 * down as a cascading value to everything inside it. On initialization it asks the action provider
 * for the actions that apply to the item's model and data source, and keeps the first enabled
 * primary action. It also fetches the card title there. A click anywhere on the element runs that
 * action, but clicks inside the actions container are stopped before they reach it. Hovering sets
 * a flag that is handed to the actions component as FocusPrimaryAction.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Web.UI.AutoPages.ListPage.Services;
using Torrivo.Web.UI.Components.Forms.Config;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class ListItem<TListModel> : ComponentBase
    where TListModel : IEntityModel
{
    [Inject]
    public required PropertyComponentMetadataProvider PropertyComponentMetadataProvider { protected get; init; }

    [Inject]
    public required IListItemTitleProvider<TListModel> ItemTitleProvider { protected get; init; }

    [Inject]
    public required IListItemPropertyProvider<TListModel> ListItemPropertyProvider { protected get; init; }

    [Inject]
    public required IActionProvider<ListItemModelActionContext<TListModel>> ActionProvider { protected get; init; }

    [Parameter, EditorRequired]
    public EntityListItem<TListModel> Item { get; set; }

    [Parameter]
    public ListItemMode ViewType { get; set; } = ListItemMode.Card;

    [CascadingParameter]
    protected IUpdateableDataSource DataSource { get; set; }

    /// <summary>
    /// Set by the element's mouseover and cleared by its mouseout. Its new value reaches
    /// ListItemActions only on the re-render that the event callback triggers.
    /// </summary>
    protected bool _focusPrimaryAction;
    protected string _itemTitle;

    protected UIAction<ListItemModelActionContext<TListModel>> PrimaryAction { get; private set; }

    protected virtual bool HasClickEvent => PrimaryAction is not null;

    protected virtual string ItemClass()
    {
        return "";
    }

    /// <summary>
    /// Builds a fresh context on every call, so the click handler receives the current Item.Model
    /// and DataSource rather than those seen at initialization.
    /// </summary>
    protected virtual ListItemModelActionContext<TListModel> ActionContext()
    {
        return new ListItemModelActionContext<TListModel>
        {
            Model = Item.Model,
            DataSource = DataSource
        };
    }

    /// <summary>
    /// Runs once per component instance, so PrimaryAction and the title stay those found for the
    /// first Item, even if the parameter later changes.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var actions = await ActionProvider.GetActions(ActionContext());

        // Disabled primary actions are skipped. If none is left, PrimaryAction is null and
        // has-action renders as false.
        PrimaryAction = actions.FirstOrDefault(action =>
            action.IsPrimaryAction && !action.Disabled);

        _itemTitle = await ItemTitleProvider.GetCardTitle(Item.Model);
    }

    /// <summary>
    /// A click handler takes precedence over Href. With neither, or with no primary action, the
    /// click does nothing.
    /// </summary>
    protected virtual async Task OnClick_Item()
    {
        if (PrimaryAction?.ClickHandler is not null)
        {
            await PrimaryAction.ClickHandler(ActionContext());
        }
        else if (!string.IsNullOrEmpty(PrimaryAction?.Href))
        {
            // Client-side navigation without a forced reload, which adds a history entry instead
            // of replacing the current one.
            _nav.NavigateTo(PrimaryAction.Href, false, false);
        }
    }

    [Inject]
    private NavigationManager _nav { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<EntityListItem<TListModel>>>(0);
        builder.AddComponentParameter(1, "Value", Item);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)RenderItem);
        builder.CloseComponent();
    }

    private void RenderItem(RenderTreeBuilder builder)
    {
        builder.OpenElement(3, "list-item");
        builder.AddAttribute(4, "item-type", ViewType.ToString().cssformat());
        builder.AddAttribute(5, "has-action", HasClickEvent);
        builder.AddAttribute(6, "class", ItemClass());
        builder.AddAttribute(7, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _focusPrimaryAction = true; }));
        builder.AddAttribute(8, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _focusPrimaryAction = false; }));
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick_Item));
        // The name-only overload adds a boolean attribute with value true, the same marker
        // repeated on the child elements below.
        builder.AddAttribute(10, "torrivo-list-item");

        if (ViewType == ListItemMode.Card)
        {
            builder.OpenElement(11, "h3");
            builder.AddAttribute(12, "torrivo-list-item");
            builder.AddContent(13, _itemTitle);
            builder.CloseElement();
        }

        builder.OpenComponent<ListItemProperties<TListModel>>(14);
        builder.AddComponentParameter(15, "Item", Item.Model);
        builder.AddComponentParameter(16, "ViewType", ViewType);
        builder.CloseComponent();

        builder.OpenElement(18, "item-actions-container");
        // Stopping propagation keeps hovers and clicks on the action buttons from setting the
        // focus flag or running the item's primary action.
        builder.AddEventStopPropagationAttribute(19, "onmouseover", true);
        builder.AddEventStopPropagationAttribute(20, "onclick", true);
        builder.AddAttribute(21, "torrivo-list-item");
        builder.OpenComponent<ListItemActions<TListModel>>(22);
        builder.AddComponentParameter(23, "Model", Item.Model);
        builder.AddComponentParameter(24, "IconOnly", true);
        builder.AddComponentParameter(25, "FocusPrimaryAction", _focusPrimaryAction);
        // Keying by the model makes Blazor recreate the actions component when a different model
        // appears at this position, instead of reusing the old instance's state.
        builder.SetKey(Item.Model);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
