using System;
using System.Drawing;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Event arguments for control events that are defined as (object, RunEventArgs).
    /// </summary>
    public class RunEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Set only in the constructor, so it is read-only after creation.
        /// </summary>
        private Point visualPos;

        #endregion
        #region Construction

        /// <summary>
        /// Initializes a new instance of the RunEventArgs class.
        /// </summary>
        /// <param name="mousePos">mouse cooridinates.</param>
        public RunEventArgs(Point mousePos)
        {
            // store coordinates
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
