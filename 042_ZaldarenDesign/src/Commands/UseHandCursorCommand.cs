/*
 * Toggles UseHandCursor on the selection in FormatterContext, but only when exactly one shape is
 * selected and it is an IClickableArea. OnUpdate applies the same test: the command is hidden when
 * there is no current slide; otherwise it is visible and enabled only for that single clickable
 * shape, and Checked shows its current flag.
 */
using Zaldaren.Windows.Forms;
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands
{
    public sealed class UseHandCursorCommand : BaseCommand
    {
        internal UseHandCursorCommand()
        {
            Events = ProjectEvent.None;
        }

        public override string Text
        {
            get { return Design.Properties.Resources.UseHandCursorCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            if (ProjectProvider.CurrentSlide == null)
            {
                return;
            }

            var sel = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes;
            if (sel.Count == 1 && sel[0] is Zaldaren.Model.IClickableArea)
            {
                using (CommandBase.UndoManager.BeginUndoGrouping(Design.Properties.Resources.UseHandCursorCommandTransactionName, null))
                {
                    // The flip happens inside a named undo group, so one undo restores the
                    // previous value.
                    sel[0].UseHandCursor = !sel[0].UseHandCursor;
                }
            }
        }

        protected override void OnUpdate()
        {
            // Enabled is reset first, so any selection that fails the test leaves the command
            // hidden. Checked is not changed in that case.
            Enabled = false;
            if (ProjectProvider.CurrentSlide == null)
            {
                Visible = false;
                return;
            }
            var sel = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes;
            if (sel.Count == 1 && sel[0] is Zaldaren.Model.IClickableArea)
            {
                Enabled = true;
                Checked = sel[0].UseHandCursor;
            }
            Visible = Enabled;
        }
    }
}
