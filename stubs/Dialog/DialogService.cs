// Stand-in for Torrivo.Web.UI.Dialog's DialogService and AddTorrivoDialog registration. src calls no
// member of DialogService and shows no dialog through it, so it holds nothing.
using Microsoft.Extensions.DependencyInjection;

namespace Torrivo.Web.UI.Dialog;

public class DialogService
{
}

public static class DialogServiceCollectionExtensions
{
	public static IServiceCollection AddTorrivoDialog(this IServiceCollection services)
		=> services.AddSingleton<DialogService>();
}
