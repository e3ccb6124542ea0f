/*
 * Describes the settings for encoding one video: input and output paths, trim, source dimensions
 * and duration, image overlay placement, size and alpha, crop window, time slice, brightness,
 * contrast, volume and the encoder. It extends XElement creation and deep cloning. Clone is
 * redeclared with new so callers get an IEncodingPackage without a cast. ContentEquals is declared
 * separately from Equals.
 */
using System.Drawing;
using Zaldaren.Video.Encoding;
using Zaldaren.Video.Encoder;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Video.Design
{
    public interface IEncodingPackage : IXElementCreator, IDeepCloneable
    {
        string InputFileLocation { get; set; }
        string OutputFileLocation { get; set; }
        bool TrimEnabled { get; set; }
        int HiddenTrimMilliseconds { get; set; }
        int SourceVideoWidth { get; set; }
        int SourceVideoHeight { get; set; }
        int SourceVideoDuration { get; set; }
        Point OverlayLocation { get; set; }
        Point OverlayOriginalLocation { get; set; }
        Size OverlayOriginalSize { get; set; }
        Size OverlayMinimumSize { get; set; }
        Size OverlaySize { get; set; }
        string OverlayFileLocation { get; set; }
        float OverlayAlpha { get; set; }
        string EncodingSetting { get; set; }
        bool CropEnabled { get; set; }
        IVideoCroppingWindow CroppingWindow { get; set; }
        IVideoTimeSlice TimeSlice { get; set; }
        int Brightness { get; set; }
        int Contrast { get; set; }
        int Volume { get; set; }
        IEncoder Encoder { get; set; }
        bool ContentEquals(object obj);
        new IEncodingPackage Clone();
    }
}
