using Microsoft.AspNetCore.Authorization;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public partial class ListItemsNoData<TListModel>
{
}
