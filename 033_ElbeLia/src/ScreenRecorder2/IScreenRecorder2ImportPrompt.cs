namespace ElbeLia.ScreenRecorder2;

using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.ScreenRecorder.Model;

/// <summary>
/// User-facing prompts shown after a screen recording ends; each call blocks until the user
/// answers, except the async notice.
/// </summary>
internal interface IScreenRecorder2ImportPrompt
{
    ScreenRecorder2ImportDecision Ask(RecordingCompletedArgs args);

    /// <summary>
    /// Shows the post-recording "Insert or Save for Later" dialog.
    /// </summary>
    ScreenRecorder2ImportChoice AskToInsert(
        RecordingCompletedArgs args,
        System.Windows.Media.ImageSource poster);

    /// <summary>
    /// Tells the user the recording went to the media library instead of the project.
    /// </summary>
    void ShowSavedToMediaLibrary();

    /// <summary>
    /// The notice can differ depending on whether the video file is still on disk.
    /// </summary>
    Task ShowNotAddedAsync(string videoPath, bool videoExists);
}
