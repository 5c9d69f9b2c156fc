// Browser side of ScrollVisibilityLoader: tells .NET when its element comes into view and when it
// leaves it.

// The observers, by the id of the .NET object they report to.
const observers = new Map();

export function init(dotNetRef, element) {
    let visible = false;
    const observer = new IntersectionObserver(entries => {
        const entry = entries[entries.length - 1];
        if (entry.isIntersecting === visible) return;
        visible = entry.isIntersecting;
        dotNetRef.invokeMethodAsync(visible ? "OnScrollVisibilityLoaderEnterViewport" : "OnScrollVisibilityLoaderExitViewport");
    });
    observer.observe(element);
    observers.set(dotNetRef._id, observer);
}

export function dispose(dotNetRef) {
    observers.get(dotNetRef._id)?.disconnect();
    observers.delete(dotNetRef._id);
}
