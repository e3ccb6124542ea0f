namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Event arguments for control events that are defined as (object, PopupCancelEventArgs).
    /// </summary>
    public class PopupCancelEventArgs : PopupClosedEventArgs
    {
        #region Fields

        /// <summary>
        /// Starts as the value passed in; handlers set it to true to ask that the popup not close.
        /// </summary>
        private bool popupCancel;

        #endregion
        #region Construction

        /// <summary>
        /// Initializes a new instance of the PopupCancelEventArgs class.
        /// </summary>
        /// <param name="toolStripDropDownCloseReason">close reason.</param>
        /// <param name="cancel">cancel reason.</param>
        public PopupCancelEventArgs(int toolStripDropDownCloseReason, bool cancel)
            : base(toolStripDropDownCloseReason)
        {
            // store properties
            this.popupCancel = cancel;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets and sets the PopupCancel.
        /// </summary>
        /// <value>The PopupCancel.</value>
        public bool PopupCancel
        {
            // Read by the raiser after handlers have run.
            get
            {
                return popupCancel;
            }
            // Handlers may change it.
            set
            {
                // The last handler to set it decides.
                popupCancel = value;
            }
        }

        #endregion
    }
}
