/*
 * Supplies page titles; the model overload defaults to the parameterless title.
 */
namespace Torrivo.Web.UI.AutoPages;

public interface IModelPageTitleProvider<TModel>
{
    public Task<string> GetPageTitle();

    public Task<string> GetPageTitle(TModel model) => GetPageTitle();
}
