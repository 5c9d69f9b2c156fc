/*
 * Component with an empty BuildRenderTree, so wherever it is placed it renders no markup and no
 * child content.
 */
using Torrivo.Web.UI.AutoPages.ListPage.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class PropertySummaryFor : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }
}
