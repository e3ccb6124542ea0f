namespace Zaldaren.Threading;

/// <summary>
/// A common indication for operation progress.
/// </summary>
public enum ProgressType
{
    /// <summary>
    /// Indicates that the progress should be shown as a busy.
    /// </summary>
    BusyMessage,

    /// <summary>
    /// Indicates that the progress should be shown as a progress bar.
    /// </summary>
    ProgressBar
}

/// <summary>
/// A delegate to notify that the progress type has changed. 
/// </summary>
/// <param name="sender">The sender of the type changed event.</param>
/// <param name="progressType">The new progress type.</param>
public delegate void ProgressTypeChangedHandler(object sender, ProgressType progressType);
