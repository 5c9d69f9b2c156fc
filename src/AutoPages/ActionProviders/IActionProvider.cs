using Torrivo.Web.Shared.Models;

namespace Torrivo.Web.UI.AutoPages.ActionProviders;

public interface IActionProvider<TActionContext> where TActionContext : IActionContext
{
    /// <summary>
    /// Returns the actions available for the given context, which can depend on its state.
    /// </summary>
    Task<List<UIAction<TActionContext>>> GetActions(TActionContext context);
}

/// <summary>
/// An action context that carries the entity model being shown.
/// </summary>
public interface IModelActionContext<TModel> : IActionContext where TModel : IEntityModel
{
    /// <summary>
    /// Model representing the entity currently being displayed to the user.
    ///</summary>
    TModel Model { get; set; }
}
