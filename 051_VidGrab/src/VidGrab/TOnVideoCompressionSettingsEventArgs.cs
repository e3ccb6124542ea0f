/*
 * Five can-flags say which compression settings are supported, and five defaults pair with them by
 * name: key-frame rate, P-frames per key frame, quality, window size and data rate. Quality is a
 * double; the other defaults are ints.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnVideoCompressionSettingsEventArgs: System.EventArgs
	{
		public int sender;
		public bool canKeyFrameRate;
		public bool canPFramesPerKeyFrame;
		public bool canQuality;
		public bool canWindowSize;
		public bool canSpecifyDataRate;
		public int defaultFrameRate;
		public int defaultPFramesPerKey;
		public double defaultQuality;
		public int defaultWindowSize;
		public int defaultDataRate;

	}
}
