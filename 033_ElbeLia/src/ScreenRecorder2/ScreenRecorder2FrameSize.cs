/*
 * Shrinks a size to fit inside bounds, keeping its aspect ratio and never enlarging it.
 */
using System;
using System.Drawing;

namespace ElbeLia.ScreenRecorder2;

internal static class ScreenRecorder2FrameSize
{
	internal static Size FitWithin(Size size, Size bounds)
	{
		if (size.Width <= 0 || size.Height <= 0)
		{
			return bounds;
		}

		// For example, 1920x1080 inside 1280x1280 gives a scale of 0.667, so the result is
		// 1280x720.
		var scale = Math.Min(1, Math.Min((double)bounds.Width / size.Width, (double)bounds.Height / size.Height));
		return new Size((int)Math.Round(size.Width * scale), (int)Math.Round(size.Height * scale));
	}
}
