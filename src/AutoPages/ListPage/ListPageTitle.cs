/*
 * Page title for list models, taking all of its behavior from ModelPageTitle.
 */
using Torrivo.Web.Shared.Models;

namespace Torrivo.Web.UI.AutoPages.ListPage;

public class ListPageTitle<TListModel> : ModelPageTitle<TListModel>
	where TListModel : IEntityListModel;
