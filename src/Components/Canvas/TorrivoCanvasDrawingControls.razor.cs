/*
 * Toolbar that drives the enclosing TorrivoCanvas through its public methods. Picking a colour
 * sets the pen colour and leaves eraser mode, Erase switches eraser mode on, and Clear clears the
 * canvas, which raises the canvas's OnChange.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System.Drawing;

namespace Torrivo.Web.UI.Components.Canvas
{
    [Authorize]
    public partial class TorrivoCanvasDrawingControls
    {
        // 5 colour options for now.
        List<Color> ColourOptions = new() { Color.Red, Color.Yellow, Color.Blue, Color.Black, Color.White };

        /// <summary>
        /// Supplied by the enclosing TorrivoCanvas through its CascadingValue.
        /// </summary>
        [CascadingParameter] TorrivoCanvas parentCanvas { get; set; }


        protected override void OnInitialized()
        {
            // Throws at initialization when the component is not nested in a TorrivoCanvas.
            if(parentCanvas == null)
                throw new Exception($"'{nameof(TorrivoCanvasDrawingControls)}' must be provided a cascading '{nameof(TorrivoCanvas)}'." +
                                    $"Tip: Nest '{nameof(TorrivoCanvasDrawingControls)}' component within '{nameof(TorrivoCanvas)}'.");
        }

        private void OnClick_ColourOption(Color colour)
        {
            parentCanvas.SetPenColour(colour);
            // Eraser mode stays on after Erase until a colour is picked here.
            parentCanvas.SetEraser(false); // ensures we're not in 'erasing' mode
        }

        private async Task OnClick_Clear()
        {
            await parentCanvas.ClearCanvas();
        }

        private void OnClick_Erase()
        {
            parentCanvas.SetEraser(true);
        }
    }
}
