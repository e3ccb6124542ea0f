/*
 * Event data carrying the mixer handle and the control handle of a control change. Both are fixed
 * by the constructor and exposed read-only.
 */
using System;

namespace Dalretro.Audio
{
    public class ControlChangeEventArgs : EventArgs
    {
        private IntPtr _mixerID;
        private IntPtr _controlID;
        public ControlChangeEventArgs(IntPtr mixerID, IntPtr controlID)
        {
            _mixerID = mixerID;
            _controlID = controlID;
        }
        public IntPtr MixerID
        {
            get
            {
                return _mixerID;
            }
        }
        public IntPtr ControlID
        {
            get
            {
                return _controlID;
            }
        }
    }
}
