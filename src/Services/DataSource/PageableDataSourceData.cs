/*
 * Holds the state of one paged list: page info, current items, filter, ordering and page size.
 * Filter and Order start as new instances, which is why TFilterModel needs a parameterless
 * constructor.
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Paging;

namespace Torrivo.Web.UI.Services.DataSource {

    public class PageableDataSourceData<TModel, TFilterModel> where TFilterModel : new() {
        public PageInfoModel CurrentPageInfo { get; set; }

        public List<EntityListItem<TModel>> Items { get; set; } = new List<EntityListItem<TModel>>();

        public TFilterModel? Filter { get; set; } =  new TFilterModel();

        public OrderInfoModel? Order { get; set; } = new OrderInfoModel();

        public Int32 PageSize { get; set; }
    }

}
