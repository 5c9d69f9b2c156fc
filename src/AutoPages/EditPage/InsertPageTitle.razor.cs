/*
 * Title for the insert page, with all behaviour taken unchanged from ModelPageTitle.
 */
using Torrivo.Web.Shared.Models;

namespace Torrivo.Web.UI.AutoPages.EditPage;

public class InsertPageTitle<TEditModel>
	: ModelPageTitle<TEditModel>
	where TEditModel : IEntityEditRetrieveModel
{
}
