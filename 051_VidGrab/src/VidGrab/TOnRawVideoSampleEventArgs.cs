/*
 * One raw video sample: buffer address, buffer size and data length, a TFormatType, format and
 * bitmap-info-header pointers held as ints, and 64-bit start and stop times.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnRawVideoSampleEventArgs: System.EventArgs
	{
		public int sender;
		public int pSampleBuffer;
		public int sampleBufferSize;
		public int sampleDataLength;
		public VidGrab.TFormatType formatType;
		public int pFormat;
		public int pBitmapInfoHeader;
		public long sampleStartTime;
		public long sampleStopTime;

	}
}
