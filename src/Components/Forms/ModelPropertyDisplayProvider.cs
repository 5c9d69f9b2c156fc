/*
 * Lists the properties of TModel to display, taken from TypeHelper.Default, leaving out any
 * property named Id and any whose DisplayAttribute sets AutoGenerateField to false. The list is
 * built on the first call and the same instance is returned after that.
 */
using Torrivo.Utilities;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Torrivo.Web.UI.Components.Forms;

public class ModelPropertyDisplayProvider<TModel>
{
    private List<PropertyInfo> _cachedProperties;

    public virtual List<PropertyInfo> GetDisplayProperties()
    {
        if (_cachedProperties == null)
        {
            _cachedProperties = TypeHelper.Default.GetPropertiesForType(typeof(TModel))
                .Where(IncludeProperty)
                .ToList();
        }

        return _cachedProperties;
    }

    private bool IncludeProperty(PropertyInfo arg)
    {
        if (arg.Name == "Id")
        {
            return false;
        }

        // A missing DisplayAttribute, or one with AutoGenerateField unset, counts as included.
        if (!(arg.GetCustomAttribute<DisplayAttribute>()?.GetAutoGenerateField() ?? true))
        {
            return false;
        }

        return true;
    }
}
