using System;
namespace Zaldaren.Drawing.Imaging
{
    /// <summary>LayerSelectionEventArgs class</summary>
    public class LayerSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// Type is Undefined, and both Selected and Unselected are null.
        /// </summary>
        public static new readonly LayerSelectionEventArgs Empty = new LayerSelectionEventArgs(LayerSelectionType.Undefined, null, null);

        /// <summary>
        /// Neither collection is checked, so Selected or Unselected may be null.
        /// </summary>
        public LayerSelectionEventArgs(LayerSelectionType type
            , Layers selected
            , Layers unselected)
        {
            Type = type;
            Selected = selected;
            Unselected = unselected;
        }

        /// <summary>
        /// One layer's selection changing for the given reason (SelectionReason bits).
        /// </summary>
        public LayerSelectionEventArgs(Layer layer, ulong reason)
        {
            Layer = layer;
            Reason = reason;
        }

        public Layer Layer { get; }

        public ulong Reason { get; }

        /// <summary>
        /// True to select the layer, false to deselect it.
        /// </summary>
        public bool Select { get; set; }

        /// <summary>Whether Ctrl was held when the selection changed (a toggle of one layer).</summary>
        public bool Ctrl { get; set; } = (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control;

        public LayerSelectionType Type { get; }

        public Layers Selected { get; }

        public Layers Unselected { get; }
    }
}
