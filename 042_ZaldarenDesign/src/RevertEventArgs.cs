/*
 * Event data for a revert. Info is fixed at construction, while RestoreState is optional and can
 * be replaced later through its public setter.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.Design
{
    public sealed class RevertEventArgs : EventArgs
    {
        public SerializationInfo Info { get; }
        public object RestoreState { get; set; }

        public RevertEventArgs(SerializationInfo info)
        {
            Info = info;
        }

        public RevertEventArgs(SerializationInfo info, object restoreState)
            : this(info)
        {
            RestoreState = restoreState;
        }
    }
}
