// Browser side of TorrivoCanvas: sizes the canvas, draws strokes and images on it, and exports it.
// Coordinates from .NET are canvas pixels, so the canvas is kept at the size it is shown at.

// Resolves once the image has loaded (at once if it already has).
function loaded(img) {
    if (img.complete && img.naturalWidth > 0) return Promise.resolve();
    return new Promise(resolve => img.addEventListener("load", resolve, { once: true }));
}

// Resizing a canvas wipes it, so what was drawn is copied back, scaled to the new size.
function resize(canvas, width, height) {
    if (canvas.width === width && canvas.height === height) return;
    const copy = document.createElement("canvas");
    copy.width = canvas.width;
    copy.height = canvas.height;
    if (copy.width && copy.height) copy.getContext("2d").drawImage(canvas, 0, 0);
    canvas.width = width;
    canvas.height = height;
    if (copy.width && copy.height) canvas.getContext("2d").drawImage(copy, 0, 0, width, height);
}

export async function resizeCanvasToBackgroundReference(canvas, bgImg) {
    await loaded(bgImg);
    resize(canvas, bgImg.clientWidth, bgImg.clientHeight);
}

export async function drawImageToCanvas(canvas, img) {
    await loaded(img);
    canvas.getContext("2d").drawImage(img, 0, 0, canvas.width, canvas.height);
}

export async function setCanvasToBackgroundSizeAndDrawImage(canvas, bgImg, canvasImg) {
    await resizeCanvasToBackgroundReference(canvas, bgImg);
    await drawImageToCanvas(canvas, canvasImg);
}

// Client coordinates, as System.Drawing.RectangleF reads them.
export function getCanvasBoundingRect(canvas) {
    const r = canvas.getBoundingClientRect();
    return { x: r.x, y: r.y, width: r.width, height: r.height };
}

// PNG data without the "data:image/png;base64," prefix.
export function getCanvasBase64(canvas) {
    return canvas.toDataURL("image/png").split(",")[1];
}

export function clearCanvas(canvas) {
    canvas.getContext("2d").clearRect(0, 0, canvas.width, canvas.height);
}

// One segment from (prevX, prevY) to (curX, curY); the eraser clears along it instead of painting.
export function draw(canvas, prevX, curX, prevY, curY, hexColour, width, erasing) {
    const ctx = canvas.getContext("2d");
    ctx.save();
    ctx.globalCompositeOperation = erasing ? "destination-out" : "source-over";
    ctx.strokeStyle = hexColour;
    ctx.lineWidth = width;
    ctx.lineCap = "round";
    ctx.beginPath();
    ctx.moveTo(prevX, prevY);
    ctx.lineTo(curX, curY);
    ctx.stroke();
    ctx.restore();
}
