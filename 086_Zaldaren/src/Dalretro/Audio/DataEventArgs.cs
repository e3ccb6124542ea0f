/*
 * Event data carrying a byte array. The constructor stores it, and Data returns that same
 * reference rather than a copy.
 */
#region

using System;
using System.ComponentModel;

#endregion

namespace Dalretro.Audio
{
    [Description("Provides data for Data event.")]
    public class DataEventArgs : EventArgs
    {
        #region Constructor

        public DataEventArgs(byte[] data)
        {
            _Data = data;
        }

        #endregion

        #region IMPLEMENTATION

        private byte[] _Data;
        [Description("Gets byte data array.")]
        public byte[] Data
        {
            get { return _Data; }
        }

        #endregion
    }
}
