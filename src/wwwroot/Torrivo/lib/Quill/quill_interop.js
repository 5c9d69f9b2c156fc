// Browser side of QuillHtmlEditorWrapper: loads Quill and its plug-ins (copied beside this file from
// npm by the build) and creates or updates an editor on an element, calling back into .NET.

const here = name => new URL(name, import.meta.url).href;
const editors = new WeakMap(); // element -> { quill, dotNetRef, attachments }
let loading;

// Loads the scripts and styles once; later calls wait for the same load.
export function initHtmlEditor() {
    return loading ??= (async () => {
        for (const css of ["quill.snow.css", "quill.imageUploader.min.css"]) {
            const link = Object.assign(document.createElement("link"), { rel: "stylesheet", href: here(css) });
            document.head.appendChild(link);
        }
        await import(here("quill.js")); // the dist files are UMD bundles that set window.Quill etc.
        await import(here("quill.htmlEditButton.min.js"));
        await import(here("quill.imageUploader.min.js"));
        register(window.Quill);
    })();
}

export async function createHtmlEditor(element, dotNetRef, content, attachments, options) {
    if (!element) return; // the page was left while Quill loaded, and its element went with it
    await initHtmlEditor();
    let state = editors.get(element);
    if (!state) {
        state = { quill: new window.Quill(element, quillConfig(element, options)) };
        editors.set(element, state);
        const html = () => state.quill.root.innerHTML;
        state.quill.on("text-change", () => state.dotNetRef.invokeMethodAsync("OnContentChanged", html(), state.attachments));
        state.quill.on("selection-change", range => range === null && state.dotNetRef.invokeMethodAsync("OnBlur", html(), state.attachments));
    }
    state.dotNetRef = dotNetRef;
    state.attachments = attachments ?? [];
    state.quill.setContents(state.quill.clipboard.convert({ html: content ?? "" }), "silent");
    state.quill.history.clear();
}

// Turns the serialised QuillOptions into a Quill configuration.
function quillConfig(element, options) {
    const { additionalOptions, ...config } = options;
    for (const { key, value } of additionalOptions ?? []) {
        config[key] = value;
    }
    const images = config.modules?.imageUploader;
    if (images) {
        images.upload = file => upload(element, images, file).then(stored => stored.contentUrl);
        config.formats?.push("imageBlot"); // the plug-in's placeholder shown while an image uploads
    }
    return config;
}

// Posts a file to the configured upload URL and returns the stored document.
async function upload(element, uploader, file) {
    const { dotNetRef } = editors.get(element);
    await dotNetRef.invokeMethodAsync("OnUploadingAttachment", true);
    try {
        const body = new FormData();
        body.append(uploader.documentUploadParam, file);
        const response = await fetch(uploader.documentUploadUrl, { method: "POST", body });
        if (!response.ok) {
            throw new Error(`Uploading ${file.name} failed: ${response.status}`);
        }
        return await response.json();
    } finally {
        await dotNetRef.invokeMethodAsync("OnUploadingAttachment", false);
    }
}

// Registers the plug-ins and the parts that no npm package supplies for Quill 2.
function register(Quill) {
    // The image plug-in's own placeholder (shown while an image uploads) is compiled for Quill 1
    // and cannot be created under Quill 2, so it is registered again as a Quill 2 embed.
    class LoadingImage extends Quill.import("blots/embed") {
        static blotName = "imageBlot";
        static className = "image-uploading";
        static tagName = "SPAN";
        static create(src) {
            const node = super.create(src);
            node.appendChild(Object.assign(document.createElement("img"), { src }));
            return node;
        }
    }

    // A link to an uploaded document, told apart from plain links by its class.
    class Attachment extends Quill.import("formats/link") {
        static blotName = "attachment";
        static className = "ql-attachment";
        // A document's address may also be a data: address, which plain links refuse.
        static PROTOCOL_WHITELIST = [...super.PROTOCOL_WHITELIST, "data"];
    }

    // Asks for a file, uploads it, adds the document to the attachments and links it at the cursor.
    class AttachmentUploader {
        constructor(quill, options) {
            quill.getModule("toolbar")?.addHandler("attachment", () => {
                const input = Object.assign(document.createElement("input"), { type: "file" });
                input.onchange = () => input.files.length && this.attach(quill, options, input.files[0]).catch(console.warn);
                input.click();
            });
        }

        async attach(quill, options, file) {
            const index = quill.getSelection(true).index;
            const stored = await upload(quill.container, options, file);
            editors.get(quill.container).attachments.push(stored);
            quill.insertText(index, file.name, "attachment", stored.contentUrl, "user");
        }
    }

    Quill.import("ui/icons").attachment = '<svg viewbox="0 0 18 18"><path class="ql-stroke" d="M12 6.5 7.5 11a1.4 1.4 0 0 1-2-2l5-5a2.5 2.5 0 0 1 3.5 3.5l-5.5 5.5a3.5 3.5 0 0 1-5-5L8 3.5"/></svg>';
    Quill.register({
        "modules/htmlEditButton": window.htmlEditButton,
        "modules/imageUploader": window.ImageUploader,
        "formats/imageBlot": LoadingImage,
        "formats/attachment": Attachment,
        "modules/attachmentUploader": AttachmentUploader
    }, true);
}
