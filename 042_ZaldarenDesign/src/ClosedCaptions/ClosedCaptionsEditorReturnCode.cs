namespace Zaldaren.Design.ClosedCaptions
{
    public enum ClosedCaptionsEditorReturnCode
    {
        /// <summary>
        /// Cancel is the default value of this enum when left unset.
        /// </summary>
        Cancel,

        Saved,

        Cleared,

        Error,

        NoChanges,

        /// <summary>
        /// A file handed to the editor lacks its media or its output path.
        /// </summary>
        InvalidArguments
    }
}
