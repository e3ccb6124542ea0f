/*
 * Fixes the WPF grid row and column sizes once, in the constructor, from the media type. For
 * audio, the video row gets no height, the timeline and waveform are star-sized, and the caption
 * area is fixed. For video, the player and the caption area are star-sized, and the timeline and
 * waveform are fixed. Only WaveformHeight can change afterwards, and setting it raises a change
 * notification for bound views.
 */
using System.Windows;
using Zaldaren.ClosedCaptions;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel
{
    public sealed class UserInterfaceLayout : NotifyPropertyChangedSource
    {
        public const int WaveformHeightMargin = 20;
        private const int CaptionGridLengthAudioValue = 150;
        private const int TimelineAreaRowHeightVideoValue = 225;
        private const int WaveformGridLengthVideoValue = 50;

        public GridLength VideoPlayerRowHeight { get; }

        public GridLength TimelineAreaRowHeight { get; }

        public GridLength WaveformGridLength { get; }

        public GridLength CaptionGridLength { get; }

        public bool IsAudioFile { get; }

        private int waveformHeight;
        public int WaveformHeight
        {
            get => waveformHeight;
            set
            {
                waveformHeight = value;
                // Raised on every set, even when the new value equals the old one.
                NotifyPropertyChanged(nameof(WaveformHeight));
            }
        }

        public bool IsVideoFile => !IsAudioFile;

        public UserInterfaceLayout(MediaType mediaType)
        {
            // Every media type other than Audio takes the video layout.
            IsAudioFile = mediaType == MediaType.Audio;

            if (IsAudioFile)
            {
                // A zero-pixel height collapses the video row for audio files.
                VideoPlayerRowHeight = new GridLength(0);
                // Star sizing with weight int.MaxValue makes this row outweigh any other
                // star-sized sibling.
                TimelineAreaRowHeight = new GridLength(int.MaxValue, GridUnitType.Star);
                WaveformGridLength = new GridLength(int.MaxValue, GridUnitType.Star);
                CaptionGridLength = new GridLength(CaptionGridLengthAudioValue);
            }
            else
            {
                VideoPlayerRowHeight = new GridLength(int.MaxValue, GridUnitType.Star);
                TimelineAreaRowHeight = new GridLength(TimelineAreaRowHeightVideoValue);
                WaveformGridLength = new GridLength(WaveformGridLengthVideoValue);
                CaptionGridLength = new GridLength(int.MaxValue, GridUnitType.Star);
            }
        }
    }
}
