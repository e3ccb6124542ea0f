/*
 * Asynchronous contract for editing a loaded recording. It covers loading a file, moving between
 * frames, reading the cursor per frame, and trimming by markers or play and pause marker ranges.
 * It also covers extracting sound, saving, and exporting a frame range to FLV with a keyframe
 * policy and quality. ProgressorEventEx reports Current and Overall counts with a Cancel flag a
 * handler can set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace Zaldaren.Capture.Model
{
    public interface IScreenRecordingEditor
    {
        event EventHandler<ProgressorEventExEventArgs> ProgressorEventEx;

        Task<bool> GetApplyEffectsAsync();
        Task SetApplyEffectsAsync(bool applyEffects);

        Task<bool> GetEnableLoggingAsync();
        Task SetEnableLoggingAsync(bool enableLogging);

        Task<bool> GetHighlightCursorAsync();
        Task SetHighlightCursorAsync(bool highlightCursor);

        Task<ScreenRecordingFile> TryLoadFileAsync(string file);

        Task SetConstantFrameRateHackAsync(string blankMp3FileName);

        Task SetMousePointerVisibilityAsync(
            int startframe,
            int endframe,
            bool v);

        Task<List<string>> ExtractSoundFromMovieAsync();

        Task<int> GetFrameFromMarkerAsync(int markerId);

        Task<Point> GetCursorHotspotAsync(int frame);
        Task<Point> GetCursorPositionAsync(int frame);

        Task GotoFrameAsync(int frame);

        Task LeftTrimToMarkerAsync(int markerid);

        Task RightTrimFromMarkerAsync(int markerid);

        Task TrimRecordingRangeAsync(List<int> playPauseMarkers);

        Task<nint> GetCursorAsHandleAsync(int frame);

        /// <summary>
        /// Cursor images and drawn frames come back as MemoryMappedBitmapHandle values that
        /// MemoryMappedBitmap can open by name; FreeMemoryMappedBitmapAsync takes such a handle
        /// back.
        /// </summary>
        Task<MemoryMappedBitmapHandle>
            TryCreateCursorFromFrameAsync(int frame);

        Task<MemoryMappedBitmapHandle> 
            TryDrawCurrentFrameAsync(bool showMouse);

        Task FreeMemoryMappedBitmapAsync(
            MemoryMappedBitmapHandle bitmapHandle);

        Task SaveAsync();

        Task ExportToFLVAsync(string filename,
                              int startframe,
                              int endframe,
                              bool mute,
                              FlvKeyFrameFrequency keyFrameFrequency,
                              int quality);

        Task CloseAsync();
    }
}
