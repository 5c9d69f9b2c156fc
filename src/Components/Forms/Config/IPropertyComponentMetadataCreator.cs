/*
 * Declares building component metadata from one reflected property.
 */
using System.Reflection;

namespace Torrivo.Web.UI.Components.Forms.Config;

public interface IPropertyComponentMetadataCreator
{
    PropertyComponentMetadata CreateMetadata(PropertyInfo propertyInfo);
}
