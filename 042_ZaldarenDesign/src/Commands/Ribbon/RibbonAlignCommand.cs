/*
 * Exposes the inherited align command as a ribbon popup command. Its alignment popup is created on
 * first access and disposed along with the command. The command starts hidden.
 */
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonAlignCommand : AlignCommand, IRibbonPopupCommand
    {
        #region Fields

        /// <summary>
        /// The popup control
        /// </summary>
        private RibbonPopup popup;

        #endregion Fields

        #region Constructor

        protected RibbonAlignCommand()
        {
            QuickAccessKey = "AA";
            Visible = false;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// The popup is built on first read and cached. Dispose resets the field to null, so a read
        /// after disposal builds a new popup.
        /// </summary>
        public IRibbonPopup Popup => popup ?? (popup = new Design.UI.Ribbon.Popups.AlignRibbonPopup());

        #endregion Properties

        #region Methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The popup is disposed only on the managed path, after the base has been disposed.
            if (disposing && popup != null)
            {
                ((Component)popup).Dispose();
                popup = null;
            }
        }

        #endregion Methods
    }
}
