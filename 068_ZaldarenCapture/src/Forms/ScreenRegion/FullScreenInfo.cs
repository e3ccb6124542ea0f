using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Capture.Forms.ScreenRegion;

/// <summary>
/// The largest area the recorder takes (the recording controls refuse a capture over 2047 pixels
/// either way), and whether a full-screen recording of the main screen fits in it.
/// </summary>
internal static class FullScreenInfo
{
    public static Size MaxRecordingSize { get; } = new Size(2047, 2047);

    public static bool SupportsFullScreen
    {
        get
        {
            var screen = Screen.PrimaryScreen.Bounds.Size;
            return screen.Width <= MaxRecordingSize.Width && screen.Height <= MaxRecordingSize.Height;
        }
    }
}
