/*
 * Plain settings objects for the Froala editor. FroalaOptions is filled by
 * FroalaHtmlEditorWrapper.GetOptions, which sets the toolbar list, placeholder, colour lists,
 * upload settings, additional options, paste rule and licence key; the remaining properties keep
 * their defaults unless other code sets them. FroalaToolbarButtons groups four
 * FroalaButtonsOptions, each with a button list, an Align string and a ButtonsVisible number.
 */
using System;
using System.Collections.Generic;

namespace Torrivo.Web.UI.Services.HtmlEditor.Froala {
    public class FroalaOptions {

        public String? PlaceholderText { get; set; }

        #region File

        public Boolean FileUpload { get; set; }

        public IEnumerable<String>? FileAllowedTypes { get; set; }

        public String? FileUploadParam { get; set; }
        /// <summary>
        /// Left null unless GetOptions enables FileUpload; the same holds for the image and video
        /// URL and method.
        /// </summary>
        public String FileUploadURL { get; set; }
        public String FileUploadMethod { get; set; }

        /// <summary>
        /// Copied from DocumentMaxSize when the matching upload is enabled, otherwise 0; the image
        /// and video sizes follow the same rule.
        /// </summary>
        public Int64 FileMaxSize { get; set; }



        #endregion

        #region Image

        public IEnumerable<String>? ImageAllowedTypes { get; set; }
        public Boolean ImageUpload { get; set; }

        public String? ImageUploadParam { get; set; }
        public String ImageUploadURL { get; set; }
        public String ImageUploadMethod { get; set; }

        public Int64 ImageMaxSize { get; set; }

        #endregion

        #region Video

        public IEnumerable<String>? VideoAllowedTypes { get; set; }
        public Boolean VideoUpload { get; set; }

        public String? VideoUploadParam { get; set; }
        public String VideoUploadURL { get; set; }
        public String VideoUploadMethod { get; set; }

        public Int64 VideoMaxSize { get; set; }

        #endregion

        public Dictionary<String, String> FontFamily { get; set; }

        public List<String> ColorsBackground { get; set; }

        public List<String> ColorsText { get; set; }

        public Boolean FontSizeSelection { get; set; }
        public List<int> FontSize { get; set; }

        public String? Key { get; set; }

        public List<String> PasteDeniedAttrs { get; set; }

        /// <summary>
        /// Starts empty; GetOptions replaces it with a new list and appends buttons in toolbar
        /// order.
        /// </summary>
        public List<String> ToolbarButtons { get; set; } = new List<String>();
        /// <summary>
        /// Extra option pairs, copied from HtmlEditorOptions when it has any.
        /// </summary>
        public List<KeyValuePair<String, Object>> AdditionalOptions { get; set; } = new List<KeyValuePair<String, Object>>();

    }

    public class FroalaToolbarButtons {

        public FroalaButtonsOptions MoreText { get; set; } = new FroalaButtonsOptions();

        public FroalaButtonsOptions MoreParagraph { get; set; } = new FroalaButtonsOptions();

        public FroalaButtonsOptions MoreRich { get; set; } = new FroalaButtonsOptions();

        public FroalaButtonsOptions MoreMisc { get; set; } = new FroalaButtonsOptions();
    }

    public class FroalaButtonsOptions {

        public List<String> Buttons { get; set; } = new List<String>();


        public String Align { get; set; }

        public Int32 ButtonsVisible { get; set; }
    }
}
