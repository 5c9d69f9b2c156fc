/*
 * Insert variant of the edit action bar that uses an insert action context and a CSS class
 * beginning with "insert" instead of "edit".
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Utilities;

namespace Torrivo.Web.UI.AutoPages.EditPage;

public class InsertActions<TModel>
	: BaseEditActions<InsertModelActionContext<TModel>, TModel>
	where TModel : IEntityModel
{
	protected override string CssClass()
	{
		return "insert " + typeof(TModel).Name.cssformat();
	}
}
