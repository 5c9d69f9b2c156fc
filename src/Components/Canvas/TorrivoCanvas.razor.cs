/*
 * Drawing canvas component backed by an imported JS module. OnInitializedAsync imports the module
 * and registers a window resize handler. The first render puts the optional background and canvas
 * images into their img elements, and a later render sizes the canvas and draws onto it once.
 * Mouse and touch events turn client coordinates into canvas-relative points through
 * canvasRectangle, and each segment from prev to cur goes to the module's draw function after
 * OnChange fires. Parent components change the pen, eraser and contents through the public
 * methods.
 */
using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.UI.Components.Documents;
using Torrivo.Web.UI.Services.Documents;
using Torrivo.Web.UI.WindowUtilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Drawing;
using System.Net.Http.Headers;
using System.Net.Http.Json;


namespace Torrivo.Web.UI.Components.Canvas
{
    [Authorize]
    public partial class TorrivoCanvas
    {
        /// <summary>
        /// The module is imported in SetupModules; until that import finishes,
        /// canvasModuleReference is null, which OnAfterRenderAsync checks before setup.
        /// </summary>
        static string canvasModuleLocation = "./Torrivo/js/torrivo-canvas.js";

        IJSObjectReference canvasModuleReference;
        WindowSizeService WindowSizeService;

        /// <summary>
        /// Set by SetupCanvas so that the canvas is set up only once; _canvasInitializationReady is
        /// set only after the first render has assigned the image sources.
        /// </summary>
        bool _canvasInitialized;
        bool _canvasInitializationReady;

        ElementReference _canvasReference;
        ElementReference _backgroundImageReference;
        ElementReference _canvasImageReference;

        /// <summary>
        /// The canvas bounding rect in client coordinates, which SetCur subtracts from pointer
        /// positions. It is refreshed after renders once the canvas is set up, and on each touch
        /// start and mouse down.
        /// </summary>
        RectangleF canvasRectangle;
        /// <summary>
        /// penDown is true from pen down to pen up; prev and cur are the ends of the next segment,
        /// and prev is null right after pen down, so nothing draws until the first move.
        /// </summary>
        bool penDown;
        bool erasing;
        Point? prev;
        Point? cur;

        /// <summary>
        /// Set by HandleWindowResize and cleared once the next render has resized a
        /// background-sized canvas.
        /// </summary>
        bool _windowSizeChanged;
        /// <summary>
        /// Set on touch start and cleared only in OnMouseUp; while it is set, mouse down and move
        /// do nothing, so a touch does not also draw through the mouse handlers.
        /// </summary>
        bool _touchEventInProgress;

        /// <summary>
        /// Set only when a ContentUrl contains "base64"; other images are loaded into the element
        /// through the download helper instead.
        /// </summary>
        string _canvasImgUrl = "";  // byte data provided as url string
        string _backgroundImgUrl = ""; // byte data provided as url string

        Color penColour = Color.Black;
        int penWidth = 2;

        /// <summary>
		/// IJSRuntime allows us to invoke javascript from blazor
		/// </summary>
        [Inject] public required IJSRuntime JSRuntime { protected get; init; }

        [Inject] public required IDownloadHelper _downloadHelper { protected get; init; }

        [Parameter] public bool DisableDrawing { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Note 'Width' and 'Height' should not be set if 'BackgroundImage' has also been provided.
        /// </summary>
        [Parameter] public int Width { get; set; }

        /// <summary>
        /// Note 'Width' and 'Height' should not be set if 'BackgroundImage' has also been provided.
        /// </summary>
        [Parameter] public int Height { get; set; }

        [Parameter] public DocumentSummaryModel BackgroundImage { get; set; }

        /// <summary>
        /// Can only be set if there is no background image.
        /// </summary>
        [Parameter] public DocumentSummaryModel CanvasImage { get; set; }

        /// <summary>
		/// OnChange callback is called when the canvas has been drawn to. 
		/// </summary>
        [Parameter] public EventCallback OnChange { get; set; }


        #region Lifecycle


        protected async override Task OnInitializedAsync()
        {
            // Both default to 0. Setting either together with BackgroundImage throws, because
            // SetupCanvas sizes the canvas from the background image.
            if (Width != default || Height != default)
            {
                if (BackgroundImage != null)
                    throw new Exception("'Width' and/or 'Height' should not be set if a 'BackgroundImage' has been provided");
            }

            await SetupModules();
        }



        protected async Task SetupModules()
        {
            canvasModuleReference = await JSRuntime.InvokeAsync<IJSObjectReference>("import", canvasModuleLocation);
            if (canvasModuleReference == null)
                throw new Exception($"Could not find js module reference '{canvasModuleLocation}'");

            WindowSizeService = new WindowSizeService(JSRuntime);
            // Removed again in Dispose.
            await WindowSizeService.AddResizeEventHandler(HandleWindowResize);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Element references are only valid after a render, so the image sources are set
                // here and not during initialization.
                await SetBackgroundImgSrc();
                await SetCanvasImgSrc();
                _canvasInitializationReady = true;
                // The sources reach the img elements only in the next render, which then sets the
                // canvas up.
                StateHasChanged();
                return;
            }

            // The module is imported in OnInitializedAsync, which may still be running on the first
            // render; the render that follows it sets the canvas up.
            if (_canvasInitializationReady && !_canvasInitialized && canvasModuleReference != null)
                await SetupCanvas();

            // Only a canvas sized from the background image needs resizing when the window
            // changes.
            if (_windowSizeChanged && BackgroundImage != null)
            {
                await canvasModuleReference.InvokeVoidAsync("resizeCanvasToBackgroundReference", _canvasReference, _backgroundImageReference);
                _windowSizeChanged = false;
            }

            // if browser window changes size (or on first create, etc.), we need to sync our bounding rect midway
            if (canvasModuleReference != null && _canvasInitialized)
            {
                canvasRectangle = await canvasModuleReference.InvokeAsync<RectangleF>("getCanvasBoundingRect", _canvasReference);
            }
        }
        #endregion

        #region Image (Background + Canvas) Setup

        private async Task SetBackgroundImgSrc()
        {
            if (BackgroundImage == null) return;

            // Data URLs are used as they are; anything else is fetched as document data and placed
            // on the img element by the download helper.
            if (BackgroundImage.ContentUrl.Contains("base64"))
                _backgroundImgUrl = BackgroundImage.ContentUrl;
            else
                await SetImageUrlFromDocumentData(BackgroundImage, _backgroundImageReference);
        }

        private async Task SetCanvasImgSrc()
        {
            if (CanvasImage == null) return;

            if (CanvasImage.ContentUrl.Contains("base64"))
                _canvasImgUrl = CanvasImage.ContentUrl;
            else
                await SetImageUrlFromDocumentData(CanvasImage, _canvasImageReference);
        }

        private async Task SetImageUrlFromDocumentData(DocumentSummaryModel documentSummary, ElementReference elementRef)
        {
            DocumentDataModel documentData = await _downloadHelper.GetDocumentData(documentSummary);
            await _downloadHelper.SetImageURlFromStream(documentData, elementRef, documentSummary.ContentUrl);
        }

        private async Task SetupCanvas()
        {
            // A background with a canvas image sizes the canvas to the background and draws the
            // image, a canvas image alone is drawn, and a background alone only sizes the canvas.
            if(BackgroundImage != null && CanvasImage != null)
                await canvasModuleReference.InvokeVoidAsync("setCanvasToBackgroundSizeAndDrawImage", _canvasReference, _backgroundImageReference, _canvasImageReference);
            else if (CanvasImage != null)
                await canvasModuleReference.InvokeVoidAsync("drawImageToCanvas", _canvasReference, _canvasImageReference);
            else if (BackgroundImage != null)
                await canvasModuleReference.InvokeVoidAsync("resizeCanvasToBackgroundReference", _canvasReference, _backgroundImageReference);
        
            // Set even when there is no image at all, so that setup never runs again.
            _canvasInitialized = true;
        }
        #endregion

        #region External Control Public Methods

        public void SetPenColour(Color colour)
        {
            penColour = colour;
        }

        public Color GetPenColour()
        {
            return penColour;
        }

        public void SetPenWidth(int width)
        {
            // No range check is done here; Draw uses the value as given, doubled when erasing.
            penWidth = width;
        }

        public int GetPenWidth()
        {
            return penWidth;
        }

        public void SetEraser(bool val)
        {
            erasing = val;
        }

        public bool IsErasing()
        {
            return erasing;
        }

        /// <summary>
        /// Allows to external parents to get image of canvas.
        /// </summary>
        public async Task<string> GetCanvasImageBase64()
        {
            // Calls made before the module import has finished fail here, instead of with a null
            // reference.
            if (canvasModuleReference == null)
                throw new InvalidOperationException("canvasModuleReference was not set.");

            return await canvasModuleReference.InvokeAsync<string>("getCanvasBase64", _canvasReference); // will return base 64 string
        }

        public async Task<byte[]> GetCanvasImageBytes()
        {
            // Needs getCanvasBase64 to return bare base64 text, since Convert.FromBase64String
            // throws FormatException on any other text.
            return Convert.FromBase64String(await GetCanvasImageBase64());
        }

        public async Task ClearCanvas()
        {
            // OnChange is raised before the clear is sent to the module.
            await OnChange.InvokeAsync(); // call 'Change' since we are altering the canvas
            await canvasModuleReference.InvokeVoidAsync("clearCanvas", _canvasReference);
        }
        #endregion

        #region User Interaction

        private async Task OnTouchStart(TouchEventArgs args)
        {
            // Only the first changed touch is followed, so a multi-touch gesture draws a single
            // line.
            var touch = args.ChangedTouches.First();
            _touchEventInProgress = true;

            // Refreshed on each touch start, because scrolling moves the canvas without any
            // render.
            canvasRectangle = await canvasModuleReference.InvokeAsync<RectangleF>("getCanvasBoundingRect", _canvasReference);

            DrawPenDown(touch.ClientX, touch.ClientY);
        }

        private async Task OnTouchMove(TouchEventArgs args)
        {
            var touch = args.ChangedTouches.First();
            await DrawPenMove(touch.ClientX, touch.ClientY);
        }

        private async Task OnTouchEnd(TouchEventArgs args)
        {
            await DrawPenUp();
        }

        private async Task OnMouseDown(MouseEventArgs args)
        {
            if (_touchEventInProgress) return;

            // As on touch start, since scrolling moves the canvas without any render.
            canvasRectangle = await canvasModuleReference.InvokeAsync<RectangleF>("getCanvasBoundingRect", _canvasReference);
            DrawPenDown(args.ClientX, args.ClientY);
        }

        private async Task OnMouseMove(MouseEventArgs args)
        {
            if (_touchEventInProgress) return;

            await DrawPenMove(args.ClientX, args.ClientY);
        }

        private async Task OnMouseUp(MouseEventArgs args)
        {
            // The only place the touch flag is reset, as well as the place where the stroke ends.
            _touchEventInProgress = false;
            await DrawPenUp();
        }


        /// <summary>
        /// Pen down only records the start point; the first segment is drawn on the next move.
        /// </summary>
        private void DrawPenDown(double x, double y)
        {
            if (DisableDrawing)
                return;

            prev = null;
            SetCur(x, y);

            penDown = true;
        }

        private void SetCur(double x, double y)
        {
            // For example, client (150.7, 80.2) with rect Left 100 and Top 50 gives (50, 30),
            // since the int cast truncates.
            cur = new Point((int)(x - canvasRectangle.Left), (int)(y - canvasRectangle.Top));
        }

        private async Task DrawPenMove(double x, double y)
        {
            if (DisableDrawing)
                return;

            if (penDown)
            {
                // The previous point becomes the segment start, so successive moves draw a
                // connected polyline.
                prev = cur;
                SetCur(x, y);
                await Draw();
            }
        }

        private async Task DrawPenUp()
        {
            // After at least one move, prev and cur are still set, so this draws the last segment
            // again; after a down with no move, prev is null and Draw returns at once.
            if (penDown)
                await Draw();

            penDown = false;
            prev = null;
            cur = null;
        }

        private async Task Draw()
        {
            // Nothing is sent and OnChange is not raised when there is no complete segment.
            if (prev == null || cur == null)
                return;

            await OnChange.InvokeAsync(); // call 'Change' since we are altering the canvas

            // Arguments go in the order prevX, curX, prevY, curY. Color.Black is sent as
            // "#000000", and the erasing flag tells the module to erase instead of paint.
            await canvasModuleReference.InvokeVoidAsync("draw", _canvasReference, prev.Value.X, cur.Value.X, prev.Value.Y, cur.Value.Y, penColour.ToHexString(), erasing ? penWidth * 2 : penWidth, erasing);
        }
        #endregion

        #region Window Handlers
        /// <summary>
        /// Only records the change and requests a render; OnAfterRenderAsync does the actual resize
        /// and refreshes the rect.
        /// </summary>
        private void HandleWindowResize(object sender, WindowResizeEventArgs args)
        {
            _windowSizeChanged = true;
            StateHasChanged();
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// The service is still null if disposed before SetupModules has created it.
        /// </summary>
        public void Dispose()
        {
            // cleanup onResize handler
            WindowSizeService?.RemoveResizeEventHandler(HandleWindowResize);
            // Dispose is synchronous, so the async module disposal is started and not awaited.
            _ = canvasModuleReference?.DisposeAsync();
        }
        #endregion


    }
}
