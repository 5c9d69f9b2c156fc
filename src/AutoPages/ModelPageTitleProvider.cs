/*
 * Builds page titles either from the model type's name or from a string name property on a model
 * instance.
 */
using Torrivo.Utilities;
using System.Reflection;

namespace Torrivo.Web.UI.AutoPages;

public class ModelPageTitleProvider<TModel> : IModelPageTitleProvider<TModel>
{
    public Task<string> GetPageTitle()
    {
        var typeName = typeof(TModel).Name;

        // Example: a type named OrderDisplayModel becomes Order before formatting; Replace removes
        // each listed text wherever it occurs, not only at the end.
        typeName = typeName
            .Replace("DisplayModel", "")
            .Replace("EditRetrieveModel", "")
            .Replace("ListModel", "")
            .Replace("SummaryModel", "");

        typeName = typeName.FormatCodeTokenForUi();
        return Task.FromResult(typeName);
    }

    public Task<string> GetPageTitle(TModel model)
    {
        if (model == null)
        {
            return GetPageTitle(); // No title can be resolved from a non-existent model
        }

        // Checked in this order, and the first string property found decides the result: an empty
        // DisplayName falls back to the type title without trying Title or Name.
        var priorityProperties = new List<string> { "DisplayName", "Title", "Name" };

        foreach (var propName in priorityProperties)
        {
            var prop = model.GetType().GetProperty(propName);
            if (prop != null && prop.PropertyType == typeof(string))
            {
                var value = (string)prop.GetValue(model);
                if (string.IsNullOrEmpty(value))
                {
                    return GetPageTitle();
                }

                return Task.FromResult(value);
            }
        }

        return GetPageTitle();
    }
}
