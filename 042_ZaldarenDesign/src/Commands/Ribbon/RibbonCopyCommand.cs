/*
 * Ribbon copy command built on CopyCommand. It adds update triggers, stays visible after the base
 * update and exposes a copy popup. The popup is created on first use and disposed with the
 * command.
 */
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Properties;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonCopyCommand : CopyCommand, IRibbonPopupCommand
    {
        protected RibbonCopyCommand()
        {
            // Uses |= so these triggers are added to those set by the base class instead of
            // replacing them.
            Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSceneChanged | ProjectEvent.ClipboardChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.ModeChanged;
            Enabled = false;
            QuickAccessKey = "C";
        }

        public override string Text
        {
            get { return Design.Properties.Resources.RibbonCopyCommandText; }
        }

        protected override void OnExecute(params object[] values)
        {
            base.OnExecute();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Visible = true;
        }

        private RibbonPopup popup;

        public IRibbonPopup Popup
        {
            // Created on first access and reused after that.
            get { return popup ?? (popup = new CopyRibbonPopup()); }
        }

        /// <summary>
        /// The popup is disposed and cleared only when disposing; reading Popup afterwards would
        /// create a new one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && popup != null)
            {
                popup.Dispose();
                popup = null;
            }
        }
    }
}
