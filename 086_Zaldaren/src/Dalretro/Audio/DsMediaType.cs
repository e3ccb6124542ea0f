/*
 * Holds a DirectShow media type for a DMO stream and turns the WAVEFORMATEX behind its format
 * pointer into a readable name for lists and display. Dispose does nothing.
 */
using System;

namespace Dalretro.Audio
{
	internal class DsMediaType : IDisposable
	{
		#region Member Variables
		private WinApi.AMMediaType _pmt;
		#endregion

        #region Constructor
        internal DsMediaType(WinApi.AMMediaType pmt)
		{
			_pmt = pmt;
		}
		#endregion

        #region Methods
        internal WinApi.AMMediaType MediaType
        {
            get
            {
                return _pmt;
            }
        }

        private static string GetChannelsText(WaveFormat wf)
        {

            switch (wf.nChannels)
            {
                case 1:
                    return "Mono";
                case 2:
                    return "Stereo";
                default:
                    // Any count other than 1 or 2 is shown as a number; for example, 6 gives "6
                    // channels".
                    return string.Format("{0} channels", wf.nChannels);
            }
        }
        #endregion

		#region Properties

        public IntPtr Format
		{
			get { return _pmt.pbFormat; }
		}

        public string Name
        {
            get
            {
                return this.GetName();
            }
        }
        #endregion

        private string GetName()
        {
            WaveFormat wf = AudioCompressionManager.GetWaveFormat(this.Format);
            string name = "{0} - {1}bit - {2} - {3}Hz - {4}kbps";
            // The rate uses integer division: 16-bit stereo PCM at 44100 Hz has an nAvgBytesPerSec
            // of 176400, and 176400*8/1000 gives 1411 kbps.
            return string.Format(name, wf.wFormatTag, wf.wBitsPerSample, GetChannelsText(wf), wf.nSamplesPerSec, wf.nAvgBytesPerSec*8/1000);
        }

        public override string ToString()
        {
            return this.GetName();
        }

        #region IDisposable Members

        public void Dispose()
        {
        }
        #endregion
    }
}
