using System.Drawing;
using Xunit;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.WindowsForms
{
    public class ColorPickerMagnifierMathTests
    {
        /// <summary>A screen at 100 %.</summary>
        private sealed class UnscaledScreen : IScreenDpiProvider
        {
            public float DpiX => 96;
            public float DpiY => 96;
            public float GetDpiXScaleFactor() => 1;
            public float GetDpiYScaleFactor() => 1;
        }

        [Fact]
        public void MagnifierCentrePixelIsTheCursorPixel()
        {
            var cursor = new Point(500, 300);

            // As the eyedropper's magnifier asks: its 200 x 100 view at 20 pixels per screen pixel.
            var constants = ColorPickerMagnifierMath.CalculateMagnifierConstants(cursor, null, new Size(200, 100), 20, new UnscaledScreen());

            // The magnifier reads the picked colour from this pixel of the capture.
            Rectangle capture = constants.ScreenCaptureRegion;
            Assert.Equal(cursor, new Point(capture.X + capture.Width / 2, capture.Y + capture.Height / 2));
        }
    }
}
