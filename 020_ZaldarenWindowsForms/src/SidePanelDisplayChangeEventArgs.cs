using System;
using System.Drawing;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Event arguments for control events that are defined as (object, SidePanelDisplayChangeEventArgs).
    /// </summary>
    public class SidePanelDisplayChangeEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        private Point visualPos;

        #endregion
        #region Construction

        /// <summary>
        /// Initializes a new instance of the SidePanelDisplayChangeEventArgs class.
        /// </summary>
        /// <param name="mousePos">mouse cooridinates.</param>
        public SidePanelDisplayChangeEventArgs(Point mousePos)
        {
            // store properties
            this.visualPos = mousePos;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets the visual mouse position, inside the ruler control.
        /// </summary>
        /// <value>The visual mouse position, inside the ruler control.</value>
        public Point VisualMousePos
        {
            // Returns the position given when the arguments were created.
            get
            {
                // Point is a value type, so callers get a copy.
                return visualPos;
            }
        }

        #endregion
    }
}
