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

        /// <summary>
        /// Initializes a new instance for a side panel host that is (or is asked to be) displayed or closed.
        /// </summary>
        public SidePanelDisplayChangeEventArgs(bool displayed)
        {
            Displayed = displayed;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets whether the side panel host is displayed (open) rather than closed.
        /// </summary>
        public bool Displayed { get; }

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
