// Stand-in for the product's API server: the keyword filtering, ordering, paging and model
// copying that its list and select services share.
using System.Text.Json;
using System.ComponentModel;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Paging;

namespace Torrivo.Server;

public static class ListQuery
{
	/// <summary>
	/// The filter's Keywords, when its type has such a property.
	/// </summary>
	public static string? KeywordsOf(object? filter) => filter?.GetType().GetProperty("Keywords")?.GetValue(filter) as string;

	/// <summary>
	/// True when every word of the keywords is found, ignoring case, in one of the item's string
	/// properties (only in the named property when one is given).
	/// </summary>
	public static bool Matches(object item, string? keywords, string? property = null)
	{
		var texts = item.GetType().GetProperties()
			.Where(p => p.PropertyType == typeof(string) && (property == null || p.Name == property))
			.Select(p => p.GetValue(item) as string ?? "")
			.ToList();
		return (keywords ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries)
			.All(word => texts.Any(t => t.Contains(word, StringComparison.OrdinalIgnoreCase)));
	}

	/// <summary>
	/// The matching items in the given order, from rangeStart (0-based) up to but not including
	/// rangeEnd; the page info echoes the range asked for and counts every match.
	/// </summary>
	public static ListResultModel<T> List<T>(IEnumerable<T> items, string? keywords, OrderInfoModel? order, int? rangeStart, int? rangeEnd, string? keywordProperty = null)
	{
		var matches = Order(items.Where(i => Matches(i!, keywords, keywordProperty)), order).ToList();
		var start = rangeStart ?? 0;
		var end = rangeEnd ?? matches.Count;
		return new ListResultModel<T>
		{
			Items = matches.Skip(start).Take(end - start).ToList(),
			PageInfo = new PageInfoModel { RangeStart = start, RangeEnd = end, TotalItemCount = matches.Count },
		};
	}

	/// <summary>
	/// One row again; a null model when it is gone.
	/// </summary>
	public static EntityListItem<T> Item<T>(T? model, object? filter)
	{
		return new EntityListItem<T>(model!, model != null && Matches(model, KeywordsOf(filter)));
	}

	private static IEnumerable<T> Order<T>(IEnumerable<T> items, OrderInfoModel? order)
	{
		IOrderedEnumerable<T>? ordered = null;
		foreach (var field in order?.Fields ?? new())
		{
			if (typeof(T).GetProperty(field.FieldName ?? "") is not { } property)
			{
				continue;
			}
			Func<T, object?> key = i => property.GetValue(i);
			var descending = field.Direction == ListSortDirection.Descending;
			ordered = ordered == null
				? descending ? items.OrderByDescending(key) : items.OrderBy(key)
				: descending ? ordered.ThenByDescending(key) : ordered.ThenBy(key);
		}
		return ordered ?? items;
	}

	/// <summary>
	/// A TDest with the source's values for the properties of the same name, as if sent over the
	/// wire as JSON, so nothing is shared with the stored record.
	/// </summary>
	public static TDest Copy<TDest>(object source) => JsonSerializer.Deserialize<TDest>(JsonSerializer.Serialize(source, source.GetType()))!;

	/// <summary>
	/// A copy of target with the properties that changes has overwritten.
	/// </summary>
	public static T Merge<T>(T target, object changes)
	{
		var merged = JsonSerializer.SerializeToNode(target)!.AsObject();
		foreach (var (name, value) in JsonSerializer.SerializeToNode(changes, changes.GetType())!.AsObject())
		{
			merged[name] = value?.DeepClone();
		}
		return merged.Deserialize<T>()!;
	}
}
