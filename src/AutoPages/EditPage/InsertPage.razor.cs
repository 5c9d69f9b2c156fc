/*
 * Insert page that, on initialization, asks the edit service for a new edit model and wraps it in
 * an EditContext for the form. Both fields stay null until that call completes, so the markup has
 * to cope with a missing model.
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Services.Crud;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Torrivo.Web.UI.AutoPages.EditPage;

[Authorize]
public partial class InsertPage<TEditModel>
    : ComponentBase
    where TEditModel : IEntityEditRetrieveModel
{
    protected EditContext? editContext;
    protected TEditModel? modelForEdit;

    [Parameter]
    public string? Identifier { get; set; } = default!;
    
    protected override async Task OnInitializedAsync()
    {
        modelForEdit = await _editService.CreateEditModel();
        editContext = new EditContext(modelForEdit);
	}
}
