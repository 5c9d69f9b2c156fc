/*
 * Update page that loads the edit model for Id and wraps it in an EditContext for the form; both
 * fields stay null until loading completes.
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Services.Crud;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Torrivo.Web.UI.AutoPages.EditPage;

[Authorize]
public partial class UpdatePage<TEditModel>
	: ComponentBase
	where TEditModel : IEntityEditRetrieveModel
{
	protected EditContext? editContext;
	protected TEditModel? modelForEdit;

	[Parameter]
	public Guid Id { get; set; }
	
	[Parameter]
	public string? Identifier { get; set; } = default!;

	protected override async Task OnInitializedAsync()
	{
		// An empty Id, which is also the value when none is bound, calls the parameterless
		// GetEditModel overload instead of a lookup by key.
		if (Id == Guid.Empty) {
			modelForEdit = await _editService.GetEditModel();
		} else {
			modelForEdit = await _editService.GetEditModel(Id);
		}
		editContext = new EditContext(modelForEdit);
	}
}
