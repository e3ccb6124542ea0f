/*
 * Provides a base for text-entry commands with a protected constructor. It has no shortcut,
 * listens for project and slide changes, is enabled only while a slide is being edited and stays
 * hidden.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public class NewTextEntryCommand : BaseCommand
    {
        protected NewTextEntryCommand()
        {
            Shortcut = Shortcut.None;
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        }

        public override string Text
        {
            get { return Properties.Resources.NewTextEntryCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.NewTextEntryCommandToolTipTitle; }
        }

        /// <summary>
        /// Virtual, so subclasses can supply their own undo transaction name; this base returns the
        /// NewTextEntry resource string.
        /// </summary>
        protected virtual string TransactionName
        {
            get { return Properties.Resources.NewTextEntryCommandTransactionName; }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Enabled = EditingSlide;
            Visible = false; // Appears in TabBlock
        }
    }
}
