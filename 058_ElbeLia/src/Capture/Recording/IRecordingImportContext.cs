using Zaldaren.Capture.Recording;
using Zaldaren.Design;

namespace ElbeLia.Capture.Recording;

/// <summary>
/// One recording import run; it ends with either Commit or Abort.
/// </summary>
public interface IRecordingImportContext
{
    void CreateRecordingContext();

    /// <summary>
    ///     Commit the import and clean up
    /// </summary>
    void Commit();

    /// <summary>
    ///     Abort the import, stop all actions and clean up resources
    /// </summary>
    void Abort();

    /// <summary>
    /// True when the user cancelled the import.
    /// </summary>
    bool Cancel { get; }

    /// <summary>
    /// True when the import made a new story instead of adding to an open one.
    /// </summary>
    bool IsNewStory { get; }

    IScene Scene { get; }

    event ProgressCancelEventHandler Progress;
}
