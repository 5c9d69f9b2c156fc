namespace Torrivo.Web.UI.AutoPages.ActionProviders.Helpers;

public partial class AutoDisplayActionHelper<TWebEntityConfig, TDisplayModel, TDisplayPage>
{
	public virtual async Task AutoUpdateActionHandler(DisplayModelActionContext<TDisplayModel> context)
	{
		// In modal mode the shown item is reloaded once the modal closes, so the edit shows.
		if (AutoDisplayPageConfig.UseModalDisplay)
		{
			await PageNavigator.ShowUpdatePageModal(context.Model.Id);
			if (context.DataSource != null)
			{
				await context.DataSource.Refresh();
			}
		}
		else
		{
			PageNavigator.NavigateToUpdatePage(context.Model.Id);
		}
	}
}
