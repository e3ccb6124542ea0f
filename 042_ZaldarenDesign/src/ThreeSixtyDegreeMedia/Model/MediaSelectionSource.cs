namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Identifies the source of a media selection.
/// </summary>
public enum MediaSelectionSource
{
    /// <summary>No media has been selected.</summary>
    None,

    /// <summary>Media was selected from a local file on disk.</summary>
    LocalFile,

    /// <summary>Media was selected from the Media Library.</summary>
    MediaLibrary,

    /// <summary>Media was selected from the Content Library.</summary>
    ContentLibrary,

    /// <summary>Media was created using the Screenshot tool.</summary>
    Screenshot,

    /// <summary>Media was created using the Web Cam recorder.</summary>
    WebCam,

    /// <summary>Media was created using the Microphone recorder.</summary>
    Microphone,

    /// <summary>Media was created using Text to Speech.</summary>
    TextToSpeech,

    /// <summary>Media was created using the Video Editor.</summary>
    VideoEditor,

    /// <summary>Media was created using the Audio Editor.</summary>
    AudioEditor,

    /// <summary>Media was set by the legacy editor; not tracked.</summary>
    LegacyEditor
}
