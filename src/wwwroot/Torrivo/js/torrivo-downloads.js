// Browser side of DownloadHelper: turns a .NET stream into a blob URL and downloads, opens or shows it.

async function blobUrlFromStream(streamRef, mime) {
    const buffer = await streamRef.arrayBuffer();
    return URL.createObjectURL(new Blob([buffer], { type: mime }));
}

export async function downloadFileFromStream(fileName, target, streamRef, mime) {
    const url = await blobUrlFromStream(streamRef, mime);
    const anchor = document.createElement("a");
    anchor.href = url;
    anchor.download = fileName ?? "";
    anchor.target = target;
    anchor.click();
    anchor.remove();
    setTimeout(() => URL.revokeObjectURL(url), 60000);
}

export async function openFileInNewTab(fileName, streamRef, mime) {
    const url = await blobUrlFromStream(streamRef, mime);
    window.open(url, "_blank");
    setTimeout(() => URL.revokeObjectURL(url), 60000);
}

export async function setImageFromStream(elementRef, streamRef, mime, contentUrl) {
    const url = await blobUrlFromStream(streamRef, mime);
    elementRef.onload = () => URL.revokeObjectURL(url);
    elementRef.src = url;
}
