using System.Diagnostics;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Event arguments for MouseMove and MouseUp events on a RulerControl.
    /// </summary>
    [DebuggerStepThrough()]
    public class LayerMouseEventArgs : MouseEventArgs
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the LayerMouseEventArgs class.
        /// </summary>
        /// <param name="layerMouseData">Mouse Data.</param>
        /// <param name="mouseEvent">Mouse event.</param>
        public LayerMouseEventArgs(LayerMouseData layerMouseData, MouseEventArgs mouseEvent)
            : base(mouseEvent.Button, mouseEvent.Clicks, mouseEvent.X, mouseEvent.Y, mouseEvent.Delta)
        {
            // Button, clicks, coordinates and wheel delta are copied from mouseEvent; only the
            // layer data is added.
            this.LayerMouseData = layerMouseData;
        }

        #endregion

        /// <summary>
        /// Gets the layer mouse data.
        /// </summary>
        /// <value>The layer mouse data.</value>
        public LayerMouseData LayerMouseData { get;private set; }

    }
}
