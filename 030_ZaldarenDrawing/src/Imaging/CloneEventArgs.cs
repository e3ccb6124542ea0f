using System;
using System.Drawing;

namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Why a layer is cloned, the layer the clone goes with and, for a paste, the offset by which
    /// the copies move.
    /// </summary>
    public class CloneEventArgs : EventArgs
    {
        public static new readonly CloneEventArgs Empty = new CloneEventArgs();

        public CloneEventArgs()
        {
        }

        public CloneEventArgs(Layer layer, CloneReason reason)
        {
            Layer = layer;
            Reason = reason;
        }

        public CloneEventArgs(Layer layer, CloneReason reason, PointF offset) : this(layer, reason)
        {
            Offset = offset;
        }

        public Layer Layer { get; protected set; }

        public CloneReason Reason { get; protected set; }

        public PointF Offset { get; protected set; }
    }
}
