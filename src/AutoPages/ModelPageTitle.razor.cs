/*
 * Renders an h1 heading whose text comes from the injected title provider and is recomputed each
 * time parameters are set.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages;

[Authorize]
public class ModelPageTitle<TModel> : ComponentBase
{
    [Inject]
    public required IModelPageTitleProvider<TModel> TitleProvider { protected get; init; }

    [Parameter]
    public TModel Model { get; set; }

    protected string title;

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
        // A null Model gets the type-based title; otherwise the provider may derive the title from
        // the model itself.
        title = Model == null
            ? await TitleProvider.GetPageTitle()
            : await TitleProvider.GetPageTitle(Model);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h1");
        builder.AddContent(1, title);
        builder.CloseElement();
    }
}
