/*
 * Page at /loggedemail/{guid} that loads one logged email by its route id on initialization.
 * _email stays null until the service call returns.
 */
using Torrivo.Web.Shared.Models.Mailer;
using Torrivo.Web.Shared.Models.RichText;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Pages.Mailer;

[Authorize]
[Route("/loggedemail/{emailId:guid}")]
public partial class LoggedMailPage : ComponentBase
{
	[Parameter]
	public Guid EmailId { get; set; }

	[Inject]
	private ILoggedEmailWebService _loggedEmailService { get; set; } = null!;

	private LoggedEmailModel? _email;

	protected override async Task OnInitializedAsync()
	{
		_email = await _loggedEmailService.GetLoggedEmail(EmailId);
	}
}
