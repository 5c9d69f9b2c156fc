/*
 * Returns the form metadata for a property by asking each injected
 * IPropertyComponentMetadataCreator in order, falling back to the default creator, and caching the
 * result per PropertyInfo.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Tags;

using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace Torrivo.Web.UI.Components.Forms.Config;

public class PropertyComponentMetadataProvider
{
	[Inject]
	public required IPropertyComponentMetadataCreator[] MetadataCreators { get; init; }

	[Inject]
	public required DefaultPropertyComponentMetadataCreator DefaultMetadataCreator { get; init; }

	private ConcurrentDictionary<PropertyInfo, PropertyComponentMetadata> metadataCache = new();

	public virtual PropertyComponentMetadata GetPropertyComponentMetadata(PropertyInfo key)
	{
		return metadataCache.GetOrAdd(key, (k) =>
		{
			return CalculatePropertyComponentMetadata(key);
		});
	}

	protected virtual PropertyComponentMetadata CalculatePropertyComponentMetadata(PropertyInfo property)
	{
		// Select is lazy, so creators after the first non-null result are not called; a null or
		// empty array goes straight to the default.
		return MetadataCreators?.Select(c => c.CreateMetadata(property)).FirstOrDefault(metadata => metadata != null) ?? DefaultMetadataCreator.CreateMetadata(property);
	}
}
