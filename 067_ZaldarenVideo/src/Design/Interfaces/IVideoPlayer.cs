/*
 * Defines the player used by the editor. It reports source video details, playback position,
 * picture adjustments, overlay geometry, and crop and trim state, and it raises the events of
 * IVideoPlayerEventProvider. Initialize takes the timeline whose events it follows. OpenVideoAsync
 * loads a file together with its encoding package and returns a task pairing a PlaybackType with
 * the video information. Positions and durations are in milliseconds. ShowOverlayHandles and
 * PlaybackEnabled can only be set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Video.Encoder;

namespace Zaldaren.Video.Design.Interfaces
{
    public interface IVideoPlayer : IVideoPlayerEventProvider
    {
        Control Control { get; }
        bool EditMode { get; }
        IVideoInfo SourceVideoInfo { get; }
        Size SourceVideoSize { get; }
        string SourceVideoFileName { get; }
        int DurationMilliseconds { get; }
        int CurrentPositionMilliseconds { get; }
        int Brightness { get; set; }
        int Contrast { get; set; }
        int Gamma { get; set; }
        int Volume { get; set; }
        bool HasOverlay { get; }
        bool OverlayOverlapsCroppedRegion { get; }
        string OverlayFile { get; set; }
        float OverlayTransparency { get; set; }
        Point OverlayOriginalLocation { get; }
        Point OverlayLocation { get; }
        Size OverlayOriginalSize { get; }
        Size OverlaySize { get; }
        Size OverlayMinimumSize { get; }
        bool ShowOverlayHandles { set; }
        bool CroppingEnabled { get; set; }
        Rectangle CroppingRectangle { get; }
        bool TrimEnabled { get; }
        int HiddenTrimMilliseconds { get; }
        int TrimStartPositionMilliseconds { get; }
        int TrimEndPositionMilliseconds { get; }
        bool ForceDisablePlayback { get; set; }
        bool PlaybackEnabled { set; }

        void Initialize(ITimelineEventProvider timelineEventProvider);
        System.Threading.Tasks.Task<Tuple<PlaybackType, IVideoInfo>> OpenVideoAsync(
            string videoFileName, IEncodingPackage encodingPackage, int hiddenTrimMilliseconds, bool isChange
        );

        void Play();
        void Pause();
        void Stop();
        void Reset();

        void Close();
        void Exit();
        void ShowOverlay(bool force);
        void ShowVideo(bool force);
        void OnImageOverlayDeleted();
        void OnCroppingRectangleChanged(Rectangle croppingRectangle);
        double VideoScale { get; }
        /// <summary>
        /// TransparentPanel copies this rectangle for its own size and location, so the value must
        /// be current before ReSize is called.
        /// </summary>
        Rectangle ControlBounds { get; }
    }
}
