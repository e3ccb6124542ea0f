/*
 * Event argument types that carry a byte array to Data handlers; DoneEventArgs adds a flag
 * reporting whether playing has ended, for handlers that need both the final buffer and that
 * status.
 */
using System;
using System.ComponentModel;

namespace Dalretro.Audio
{
    /// <summary>
    /// Contains event data for the <see cref="RecorderPlayerBase.Data"/> event. 
    /// </summary>
    [Description("Provides data for Data event.")]
    [CLSCompliant(true)]
    public class DataEventArgs : EventArgs
    {
        private byte[] _Data;

        /// <summary>
        /// The array reference is kept as passed, not copied, so handlers see the same buffer the
        /// raiser holds.
        /// </summary>
        public DataEventArgs(byte[] data)
        {
            _Data = data;
        }
        [Description("Gets byte data array.")]
        public byte[] Data
        {
            get
            {
                return _Data;
            }
        }
    }

    public class DoneEventArgs : DataEventArgs
    {
        private bool _IsEndPlaying;

        public DoneEventArgs(byte[] data, bool isEndPlaying)
            : base(data)
        {
            _IsEndPlaying = isEndPlaying;
        }

        public bool IsEndPlaying
        {
            get
            {
                return _IsEndPlaying;
            }
        }
    }
}
