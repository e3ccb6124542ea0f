namespace Zaldaren.ThreeSixty.Common.Deployment
{
    /// <summary>
    /// Whether a download may begin, or what must happen before it.
    /// </summary>
    public enum DownloadCondition
    {
        InvalidState,
        RequiresUpgrade,
        RequiresUninstall,
        CanDownload,

        // The 360 app's names for the conditions above.
        CannotDownload = InvalidState,
        RequiresInPlaceUpgrade = RequiresUpgrade
    }
}
