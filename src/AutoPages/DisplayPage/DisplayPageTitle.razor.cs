/*
 * Specialises ModelPageTitle for display models, adding no members of its own.
 */
using Torrivo.Web.Shared.Models;

namespace Torrivo.Web.UI.AutoPages.DisplayPage;

public class DisplayPageTitle<TDisplayModel> : ModelPageTitle<TDisplayModel>
	where TDisplayModel : IEntityDisplayModel
{ }
