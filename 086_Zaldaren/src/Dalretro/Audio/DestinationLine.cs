/*
 * Mixer destination line that also exposes its source lines, built lazily from the destination
 * index and connection count given to the constructor.
 */
using System;

namespace Dalretro.Audio
{
    public class DestinationLine : MixerLine
    {
        private int _ndx;
        private int _connections;

        private MixerLine[] sls;

        internal DestinationLine(WinApi.MIXERLINE mxl, IntPtr mixerID, int ndx, int connections)
            : base(mxl, mixerID)
        {
            _ndx = ndx;
            _connections = connections;
        }

        /// <summary>
        /// On first access, queries each source 0 to connections - 1 of this destination with
        /// mixerGetLineInfo, reusing one MIXERLINE struct, and caches the array. Errors are passed
        /// through Mixer.CheckMixerError.
        /// </summary>
        public MixerLine[] Sources
        {
            get
            {
                if (sls == null)
                {
                    sls = new MixerLine[_connections];
                    WinApi.MIXERLINE logMxl2 = new WinApi.MIXERLINE();
                    logMxl2.cbStruct = Helper.SizeOfMIXERLINE;
                    for (int i = 0; i < _connections; i++)
                    {
                        logMxl2.dwDestination = _ndx;
                        logMxl2.dwSource = i;
                        Mixer.CheckMixerError(WinApi.mixerGetLineInfo(MixerID, ref logMxl2, 1u));
                        sls[i] = new MixerLine(logMxl2, MixerID);
                    }
                }
                return sls;
            }
        }
    }
}
