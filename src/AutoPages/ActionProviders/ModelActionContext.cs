/*
 * Action contexts that carry the model an action works on. The edit contexts also carry the form's
 * EditContext. The insert and update types add no members, so actions can be typed to one mode or
 * the other.
 */
using Torrivo.Web.Shared.Models;

using Microsoft.AspNetCore.Components.Forms;

namespace Torrivo.Web.UI.AutoPages.ActionProviders;

public class ModelActionContext<TModel> : IModelActionContext<TModel>
	where TModel : IEntityModel
{
	public TModel? Model { get; set; }
}

public abstract class BaseEditModelActionContext<TModel> : ModelActionContext<TModel>
	where TModel : IEntityModel
{
	public EditContext? EditContext { get; set; }
}

public class InsertModelActionContext<TModel> : BaseEditModelActionContext<TModel>
	where TModel : IEntityModel
{ }

public class UpdateModelActionContext<TModel> : BaseEditModelActionContext<TModel>
	where TModel : IEntityModel
{ }
