using System;
using System.Drawing;

namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Tells a cloned object why it is cloned, onto which layer, and how far the clone is moved.
    /// </summary>
    public class CloneEventArgs : EventArgs
    {
        public static new readonly CloneEventArgs Empty = new CloneEventArgs();

        public Layer Layer { get; protected set; }

        public CloneReason Reason { get; protected set; }

        public Point Offset { get; protected set; }

        protected CloneEventArgs()
        {
        }

        public CloneEventArgs(Layer layer, CloneReason reason)
        {
            Layer = layer;
            Reason = reason;
        }
    }
}
