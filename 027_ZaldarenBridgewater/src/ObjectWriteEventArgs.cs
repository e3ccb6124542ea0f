/*
 * Event data holding the bwContent an object-write event refers to, set only at construction.
 */
using System;
using Zaldaren.Bridgewater.Player;

namespace Zaldaren.Bridgewater
{
    public sealed class ObjectWriteEventArgs : EventArgs
    {
        public ObjectWriteEventArgs(bwContent content)
        {
            Content = content;
        }

        public bwContent Content { get; }
    }
}
