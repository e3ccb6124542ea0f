/*
 * Event data holding one unsigned event code, fixed when the object is constructed.
 */
using System;

namespace Zaldaren.Windows.Forms.Commands
{
    public sealed class UICommandEventArgs : EventArgs
    {
        public uint EventCode { get; }

        public UICommandEventArgs(uint eventCode)
        {
            EventCode = eventCode;
        }
    }
}
