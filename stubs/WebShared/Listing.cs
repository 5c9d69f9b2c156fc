// Stand-in for the maker's Torrivo.Web.Shared assembly: the filter, order and paging models that
// list and select services take and return.
using System.ComponentModel;

namespace Torrivo.Web.Shared.Models.Filtering
{
	/// <summary>
	/// A filter made of free-text keywords.
	/// </summary>
	public class KeywordsFilterModel
	{
		public string? Keywords { get; set; }
	}

	/// <summary>
	/// A range of values; either end may be open.
	/// </summary>
	public class RangeModel<T> where T : struct
	{
		public T? From { get; set; }

		public T? To { get; set; }

		/// <summary>
		/// True when both ends hold the same value (or both are open).
		/// </summary>
		public bool IsSingleValue() => Nullable.Equals(From, To);
	}
}

namespace Torrivo.Web.Shared.Models.Ordering
{
	/// <summary>
	/// The fields a list is ordered by, first field first.
	/// </summary>
	public class OrderInfoModel
	{
		public List<OrderInfoFieldModel> Fields { get; set; } = new();
	}

	/// <summary>
	/// One ordering field and its direction, with the text shown for it.
	/// </summary>
	public class OrderInfoFieldModel
	{
		public string? FieldName { get; set; }

		public ListSortDirection Direction { get; set; }

		public string DisplayName { get; set; } = "";
	}
}

namespace Torrivo.Web.Shared.Models.Paging
{
	/// <summary>
	/// One page of results and where it sits in the whole result.
	/// </summary>
	public class ListResultModel<T>
	{
		public PageInfoModel PageInfo { get; set; } = new();

		public List<T> Items { get; set; } = new();
	}

	public class PageInfoModel
	{
		public int RangeStart { get; set; }

		public int RangeEnd { get; set; }

		public int TotalItemCount { get; set; }
	}
}
