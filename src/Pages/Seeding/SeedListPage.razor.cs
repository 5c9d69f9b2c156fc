/*
 * Page at /seeders that initializes its own transient pageable data source of available seeds. It
 * returns that task so Blazor awaits it during initialization.
 */
using Torrivo.Web.Shared.Models.Seeding;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Pages.Seeding;

[Authorize]
[Route("/seeders")]
public partial class SeedListPage : ComponentBase
{
	[Inject]
	private PageableListDataSource<AvailableSeedModel, AvailableSeedFilterModel> listDataSource { get; set; }

	protected override Task OnInitializedAsync()
	{
		return listDataSource.Initialise(int.MaxValue, 1, null, null);
	}
}
