using System.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Progress;

namespace Zaldaren.Player;

/// <summary>
/// Holds the options for one player write and doubles as its own task state, so cancelling through
/// State sets the same flag that Cancelled reads.
/// </summary>
public sealed class PlayerWriterSettings : IPlayerTaskState
{
    private bool cancelled;

    public PlayerWriterSettings(IList<string> files, string contentName = "player")
    {
        ContentName = contentName;
        ContentState = 0;
        Files = files;
        ForceDataXmlForZaldarenOnline = false;
        Parts = PlayerParts.None;
        PublishType = PlayerWriterType.Publish;
        UseXmlForFlash = false;
        // State starts as this object, so callers that never replace it still reach this object's
        // cancellation flag.
        State = this;
    }

    /// <summary>
    ///     Returns the content folder name used in Zaldaren Online
    /// </summary>
    public string ContentFolderName => GetContentFolderName(ContentName);

    private string ContentName { get; }

    /// <summary>
    ///     Returns the mobile folder name.
    /// </summary>
    public static string Html5FolderName => "mobile";

    public int ContentState { get; set; }

    public IList<string> Files { get; private set; }

    public bool ForceDataXmlForZaldarenOnline { get; set; }

    public PlayerParts Parts { get; set; }

    public PlayerWriterType PublishType { get; set; }

    public bool Cancelled => cancelled;
    public IPlayerTaskState State { get; set; }

    public bool UseXmlForFlash { get; set; }
    public IProgressProvider<PublishProgressSectionId> ProgressProvider { get; set; }
    public IEnumerable<IThreeSixtyReviewScene> ThreeSixtyReviewScenes { get; set; }
    public IEnumerable<IThreeSixtyReviewSlide> ThreeSixtyReviewSlides { get; set; }
    public IPlayerPublishSettings PublishSettingsOverride { get; set; }
    public IXApiData XApiData { get; set; }
    public IReadOnlyDictionary<string, string> TutorIntegrations { get; set; }

    /// <summary>
    ///     TUTOR bundle folder name, e.g. "AT_MyLesson_content_tutor_v1".
    ///     Set when publishing with TUTOR integration so the folder name is known at parse time.
    /// </summary>
    public string TutorBundleFolder { get; set; }

    /// <summary>
    ///     When true, translation bundle files (.atrn, .atrs) are included in the manifest for resource (file-based)
    ///     translation mode. These are not needed for inline translation and are omitted by default.
    /// </summary>
    public bool IncludeTranslationFiles { get; set; }

    /// <summary>
    ///     Returns the folder name used for notes
    /// </summary>
    public static string NotesFolderName => "notes";

    /// <summary>
    /// Appends "_content" to the name, so the default "player" gives "player_content".
    /// </summary>
    public static string GetContentFolderName(string contentName) => contentName + "_content";

    public void Cancel() => cancelled = true;

    /// <summary>
    /// Only sets the flag and returns at once; nothing here waits for work that is already running
    /// to stop.
    /// </summary>
    public void CancelAndWait()
    {
        Cancel();
    }

    public void Close()
    {
    }
}
