/*
 * Channel event data: the channel number, a locked flag, and four int frequencies: default video,
 * overridden video, tuner video and tuner audio.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnTVChannelSelectedEventArgs: System.EventArgs
	{
		public int sender;
		public int channel;
		public bool locked;
		public int defaultVideoFrequency;
		public int overriddenVideoFrequency;
		public int tunerVideoFrequency;
		public int tunerAudioFrequency;

	}
}
