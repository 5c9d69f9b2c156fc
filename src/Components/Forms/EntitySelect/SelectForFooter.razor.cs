/*
 * Footer component that exposes the pageable data source cascaded by an enclosing component to its
 * own markup.
 */
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.UI.Components.Select;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace Torrivo.Web.UI.Components.Forms.EntitySelect;

[Authorize]
public partial class SelectForFooter<TSummaryModel> : ComponentBase where TSummaryModel : IEntitySummaryModel
{
    /// <summary>
    /// Stays null when no ancestor cascades a matching PageableSelectDataSource, since no
    /// initialisation check is made here.
    /// </summary>
    [CascadingParameter] public PageableSelectDataSource<TSummaryModel> DataSource { get; set; }
}
