namespace Zaldaren.ClosedCaptionsEditor.EventArgs
{
    /// <summary>
    /// Represents the current media loading state.
    /// </summary>
    public class MediaLoadingStateChangedEventArgs : System.EventArgs
    {
        public bool IsLoading { get; }

        /// <summary>
        /// True while media is loading; commands derived from BaseCommand are disabled meanwhile.
        /// </summary>
        public MediaLoadingStateChangedEventArgs(bool isLoading)
        {
            IsLoading = isLoading;
        }
    }
}
