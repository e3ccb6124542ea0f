using ACC = Zaldaren.ClosedCaptions;

namespace Zaldaren.Design.ClosedCaptions
{
    /// <summary>
    ///     Sets the media and caption file settings for a language
    /// </summary>
    public sealed class ClosedCaptionsEditorFile
    {
        #region Constructors

        /// <summary>
        /// The parameterless constructor leaves Culture empty, which marks the file as the
        /// primary-language file.
        /// </summary>
        public ClosedCaptionsEditorFile()
        {
        }

        public ClosedCaptionsEditorFile(string cultureInfo, IMediaAsset mediaAsset, ACC.MediaType mediaType,
            string mediaInputPath,
            string originalMediaFileName, string closedCaptionsOutputPath,
            string closedCaptionsInputPath, string closedCaptionsImportPath)
        {
            // Passing a null cultureInfo also marks the primary file, because lookups treat null
            // and empty the same way.
            Culture = cultureInfo;
            MediaAsset = mediaAsset;
            MediaType = mediaType;
            MediaInputPath = mediaInputPath;
            OriginalMediaFileName = originalMediaFileName;
            ClosedCaptionsOutputPath = closedCaptionsOutputPath;
            ClosedCaptionsInputPath = closedCaptionsInputPath;
            ClosedCaptionsImportPath = closedCaptionsImportPath;
        }

        #endregion


        #region Public properties

        /// <summary>
        ///     The asset to export if any
        /// </summary>
        public IMediaAsset MediaAsset { get; set; }

        /// <summary>
        ///     Gets or sets the media type of closed caption.
        /// </summary>
        /// <value>A <see cref="MediaType" /> value.</value>
        public ACC.MediaType MediaType { get; set; }

        /// <summary>
        ///     Gets or sets the input path.
        /// </summary>
        /// <value>The input path.</value>
        public string MediaInputPath { get; set; }

        /// <summary>
        ///     Gets or sets the original name of the media file.
        /// </summary>
        /// <value>The name of the original media file.</value>
        public string OriginalMediaFileName { get; set; }

        /// <summary>
        ///     Gets or sets the captions output path.
        /// </summary>
        /// <value>The captions output path.</value>
        public string ClosedCaptionsOutputPath { get; set; }

        /// <summary>
        ///     Gets or sets the captions input path.
        /// </summary>
        /// <value>The captions input path.</value>
        public string ClosedCaptionsInputPath { get; set; }

        /// <summary>
        ///     Gets or sets the captions import path. Points to imported captions.
        /// </summary>
        /// <value>The captions import path.</value>
        public string ClosedCaptionsImportPath { get; set; }

        /// <summary>
        ///     The cultureName, if null then the main captions
        /// </summary>
        public string Culture { get; set; } = string.Empty;

        /// <summary>
        /// ReturnCode defaults to Saved until the editor sets something else.
        /// </summary>
        public ClosedCaptionsEditorReturnCode ReturnCode { get; set; } = ClosedCaptionsEditorReturnCode.Saved;

        /// <summary>
        /// This flag is independent of ClosedCaptionsImportPath, so it must be set explicitly.
        /// </summary>
        public bool HasBeenImportedFromFile { get; set; }

        #endregion
    }

    /// <summary>
    /// Holds the published caption locations per output target. All values stay null until they are
    /// assigned.
    /// </summary>
    public sealed class ClosedCaptionsPublishedFiles
    {
        #region Properties

        public string Html5Url
        {
            get;
            set;
        }

        public string FlashUrl
        {
            get;
            set;
        }

        public string AmpUrl
        {
            get;
            set;
        }

        public string OriginalCaptionsFile
        {
            get;
            set;
        }

        #endregion
    }
}
