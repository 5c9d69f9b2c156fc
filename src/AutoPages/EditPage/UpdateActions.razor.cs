/*
 * Update variant of the edit action bar that uses an update action context and a CSS class
 * beginning with "update" instead of "edit".
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Utilities;

namespace Torrivo.Web.UI.AutoPages.EditPage;

public class UpdateActions<TModel> 
	: BaseEditActions<UpdateModelActionContext<TModel>, TModel>
	where TModel : IEntityModel
{
	protected override string CssClass()
	{
		return "update " + typeof(TModel).Name.cssformat();
	}
}
