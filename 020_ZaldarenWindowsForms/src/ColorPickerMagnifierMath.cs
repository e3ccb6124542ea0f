using System.Drawing;
namespace Zaldaren.Windows.Forms
{
	using System;
	using Drawing;
	using Model;

	/// <summary>
	/// This class calculates MagnifierConstants based on a set of passed in parameters. The parameters are gathered in the ColorPickerMagnifier class, and then passed to this class to do the calculations.
	/// </summary>
	internal sealed class ColorPickerMagnifierMath
	{
		public static MagnifierConstants CalculateMagnifierConstants(
			Point cursorPosition,
			Point? keyboardPixelOffset,
			Size renderAreaSize,
			int pixelsPerZoomedPixel,
			IScreenDpiProvider screenDpiProvider = null)
		{
			// A null provider falls back to the real screen DPI, so callers pass one only to fix
			// the scale factors.
			screenDpiProvider = screenDpiProvider ?? new ScreenDpiProvider();

			// Mesh size counts the screen pixels shown; e.g. a 100x60 area at 10 per zoomed pixel
			// gives 10x6.
			var meshSize = new Size
			{
				Width = (int)Math.Round((renderAreaSize.Width / (float)pixelsPerZoomedPixel)),
				Height = (int)Math.Round((renderAreaSize.Height / (float)pixelsPerZoomedPixel))
			};

			// An odd count leaves one pixel exactly at the centre under the cursor; 10 becomes 11.
			if (meshSize.Width % 2 == 0)
			{
				meshSize.Width += 1;
			}

			if (meshSize.Height % 2 == 0)
			{
				meshSize.Height += 1;
			}

			var magnifierGridSurface = new Rectangle(0, 0, renderAreaSize.Width, renderAreaSize.Height);
			// The mesh can be larger than the render area after the odd rounding, e.g. 110 wide in
			// a 100 wide area, so it is centred rather than placed at the origin.
			var magnifierMesh = new Rectangle(0, 0, pixelsPerZoomedPixel * meshSize.Width, pixelsPerZoomedPixel * meshSize.Height);
			var centeredMesh = magnifierGridSurface.RelativeCenter(magnifierMesh);
			var screenCaptureLocation = ScreenCaptureLocation(cursorPosition, keyboardPixelOffset, meshSize, screenDpiProvider);
			var screenCaptureBounds = new Rectangle(screenCaptureLocation, meshSize);

			return new MagnifierConstants(screenCaptureBounds, centeredMesh, pixelsPerZoomedPixel);
		}

		/// <summary>
		/// Returns the top-left of the capture rectangle so that the cursor pixel, plus any
		/// keyboard offset, sits at its centre.
		/// </summary>
		private static Point ScreenCaptureLocation(
			Point cursorPosition,
			Point? keyboardPixelOffset,
			Size screenCaptureSize,
			IScreenDpiProvider screenDpiProvider)
		{
			var dpiX = (double)screenDpiProvider.GetDpiXScaleFactor();
			var dpiY = (double)screenDpiProvider.GetDpiYScaleFactor();

			// The cursor is scaled to physical pixels before the offset is added, so the keyboard
			// offset counts physical pixels.
			var adjustedX = cursorPosition.X * dpiX;
			var adjustedY = cursorPosition.Y * dpiY;

			var location = new Point(adjustedX.RoundToInt(), adjustedY.RoundToInt());

			if (keyboardPixelOffset != null)
			{
				location.X = location.X + keyboardPixelOffset.Value.X;
				location.Y = location.Y + keyboardPixelOffset.Value.Y;
			}

			// With an odd size, integer division of e.g. 11 gives 5, so the centre
			// pixel is index 5 of 11.
			location.X -= screenCaptureSize.Width / 2;
			location.Y -= screenCaptureSize.Height / 2;

			return location;
		}
	}
}
