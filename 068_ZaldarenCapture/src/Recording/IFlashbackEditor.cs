using Zaldaren.Drawing;
using System.Drawing;
using System;
using System.Collections.Generic;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// Frame arguments are frame indices within the loaded movie, which has FrameCount frames at
/// FramesPerSecond.
/// </summary>
public interface IFlashbackEditor : IProgressReporter
{
    Guid InstanceId { get; }
    bool MovieLoaded { get; }
    bool HighlightCursor { get; set; }
    bool ApplyEffects { get; set; }
    bool EnableLogging { get; set; }
    int FrameCount { get; }
    int FramesPerSecond { get; }
    Size MovieSize { get; }
    void GotoFrame(int frame);
    Point GetCursorPosition(int frame);
    /// <summary>
    /// Gets the cursor from the given frame.
    /// </summary>
    /// <param name="frame">The frame containing the cursor to retreive.</param>
    /// <returns>The native windows HCURSOR handle.</returns>
    nint GetCursorAsHandle(int frame);
    /// <summary>
    /// Gets the hotspot of the cursor on the given frame.
    /// </summary>
    /// <param name="frame">The frame containing the cursor to retreive.</param>
    /// <returns>The native hotspot.</returns>
    Point GetCursorHotspot(int frame);
    /// <summary>
    /// Takes a marker id, such as the one given to IRecordingOperations.StoreMarker, and returns a
    /// frame number.
    /// </summary>
    int FrameFromMarker(int markerID);
    /// <summary>
    /// Takes a long frame number while the other frame methods take int. The cursor is left out
    /// unless showMouse is true.
    /// </summary>
    BitmapWrapper GetScreenshotFromFrame(long frameNumber, bool showMouse = false);
    /// <summary>
    /// Generates a movie from the loaded recording.
    /// </summary>
    /// <param name="filepath">The filepath of where the movie should be saved.</param>
    /// <param name="startframe">The frame to start at.</param>
    /// <param name="endframe">The frame to stop at.</param>
    /// <param name="showMouseCursor">Determines if the cursor should be shown.</param>
    /// <param name="mute">Determines whether the audio should be muted.</param>
    /// <param name="exportFormat">The container format of the movie.</param>
    /// <param name="keyFrameFrequency">Determines how often full frames are stored (allows more efficient compression).</param>
    /// <param name="quality">The output video quality (0-63).</param>
    /// <param name="contentName">The name of the content being exported.</param>
    /// <returns>The properties of the generated movie.</returns>
    MediaProperties GenerateMovie(string filepath,
        int startframe,
        int endframe, MouseCursorVisibility showMouseCursor,
        bool mute, ExportFormat exportFormat,
        KeyFrameFrequency keyFrameFrequency, int quality, string contentName
    );

    /// <summary>
    /// Returns a list of strings, so one movie can yield more than one result.
    /// </summary>
    List<string> ExtractSoundFromMovie();
    void SetConstantFrameRate();
    /// <summary>
    /// Returns a managed Bitmap, unlike GetCursorAsHandle, which returns a native handle.
    /// </summary>
    Bitmap CreateCursorFromFrame(int frame);
    /// <summary>
    /// Trims the flashback recording to the range of the first to last play/pause marker. 
    /// </summary>
    /// <param name="playPauseMarkers">The play/pause markers.</param>
    void TrimToRecordingRange(List<int> playPauseMarkers);
}
