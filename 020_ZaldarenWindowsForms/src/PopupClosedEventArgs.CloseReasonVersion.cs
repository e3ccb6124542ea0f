using System;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Event arguments for control events that are defined as (object, PopupClosedEventArgs).
    /// </summary>
    public class PopupClosedEventArgs : EventArgs
    {
        #region Fields
 
        /// <summary>
        /// Held as an int rather than an enum, so callers cast it to the close reason type.
        /// </summary>
        private int closeReason;

        #endregion
        #region Construction

        /// <summary>
        /// Initializes a new instance of the PopupClosedEventArgs class.
        /// </summary>
        /// <param name="toolStripDropDownCloseReason">close reason.</param>
        public PopupClosedEventArgs(int toolStripDropDownCloseReason)
        {
            // store properties
            closeReason = toolStripDropDownCloseReason;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets the close reason.
        /// </summary>
        /// <value>The close reason.</value>
        public int CloseReason
        {
            // Returns the value given when the arguments were created.
            get
            {
                // Never changes after construction.
                return closeReason;
            }
        }

        #endregion
    }
}
