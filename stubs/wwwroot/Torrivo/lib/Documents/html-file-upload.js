// Stand-in for the product's API server, for the one request that the page's own scripts send it:
// the HTML editor's POST to .../api/document/uploadHtmlFile. The server is in memory and has no
// address, so this wraps fetch and answers that request in the browser. It takes the form's
// "file" field and returns a DocumentSummaryModel whose contentUrl is a data: address holding the
// file's bytes and media type, which the browser loads as it would the real server's address.
const fetchFromNetwork = window.fetch.bind(window);

window.fetch = async (resource, init) => {
    const url = new URL(resource instanceof Request ? resource.url : resource, document.baseURI);
    if (init?.method !== "POST" || !url.pathname.endsWith("/api/document/uploadHtmlFile")) {
        return fetchFromNetwork(resource, init);
    }
    const file = init.body instanceof FormData ? init.body.get("file") : null;
    if (!(file instanceof File)) {
        return new Response(null, { status: 400 });
    }
    const contentUrl = await new Promise((resolve, reject) => {
        const reader = new FileReader();
        reader.onload = () => resolve(reader.result);
        reader.onerror = () => reject(reader.error);
        reader.readAsDataURL(file);
    });
    return Response.json({ contentUrl });
};
