using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI;

/// <summary>
/// Empty render tree; this type exists to carry the Authorize attribute.
/// </summary>
[Authorize]
public class _Imports : ComponentBase
{
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
	}
}
