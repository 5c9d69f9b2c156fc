// Stand-in for Torrivo.Web.UI.WindowUtilities' script: forwards the window's resize event to a
// WindowSizeService through its [JSInvokable] OnWindowResize.
export function addResizeListener(dotNetRef) {
	const listener = () => dotNetRef.invokeMethodAsync("OnWindowResize");
	window.addEventListener("resize", listener);
	// The caller keeps this object and calls remove to take the listener off again.
	return { remove: () => window.removeEventListener("resize", listener) };
}
