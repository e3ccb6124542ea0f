/*
 * Redo command that chooses its target on each call: the formatter's undo binding when it can
 * redo, otherwise the current project's history. The menu text names the action to redo. Executing
 * it ends any stage edit, redoes inside update scopes and then announces the history change.
 */
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Performs the redo action.
    /// </summary>
    [Command("Redo")]
    public class RedoCommand : BaseCommand
    {
        private const string RedoCommandName = "Redo Command";

        protected RedoCommand()
        {
            Shortcut = Shortcut.CtrlY;
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.HistoryChanged;
            Enabled = false;
            Visible = true;
            Image = StockResources.GetSharedImage(StockImages.StatisticsRedo);
        }

        public override string Text
        {
            get
            {
                // A disabled command shows the plain name without asking for an action name.
                if (!Enabled)
                    return Properties.Resources.RedoCommandNameText;

                if (UndoRedo is not null)
                {
                    var redo = UndoRedo.RedoActionName;
                    // An empty action name gives the generic RedoLast text. A name such as "Move"
                    // is inserted into the RedoX format instead.
                    return string.IsNullOrEmpty(redo) ? Properties.Resources.RedoLast : string.Format(Properties.Resources.RedoX, redo);
                }
                return Properties.Resources.RedoCommandNameText;
            }
        }

        public override string ToolTipTitle => Enabled ? string.Format(Properties.Resources.RedoCommandToolTipTitle, Text) : Text;

        /// <summary>
        /// Falls back to ProjectProvider.Current when the binding is missing or cannot redo and a
        /// project file is open. With no project file it returns the binding as it is, which may be
        /// null.
        /// </summary>
        private IUndoRedo UndoRedo
        {
            get
            {
                var undoRedo = FormatterContext.UndoRedoBinding;
                if (undoRedo is null || !undoRedo.CanRedo)
                {
                    return ProjectFile.Current is not null ? ProjectProvider.Current : undoRedo;
                }
                return undoRedo;
            }
        }

        /// <summary>
        /// Called when execute.
        /// </summary>
        /// <param name="values">The values.</param>
        protected override void OnExecute(params object[] values)
        {
            // Resetting the stage mode and cancelling the slide edit end any edit in progress
            // before the history changes.
            if (Stage is not null)
            {
                Stage.ResetMode();
                SlideView.CancelEdit(CancelEditReason.Redo);
            }

            if (UndoRedo is null)
                return;

            // The update scopes hold the slide and project view updates until the redo is done.
            // The history notification is sent only after they close.
            using (var slideBase = ProjectProvider.CurrentSlideBase?.BeginUpdate())
            using (var projUpdate = ProjectView.BeginUpdate(RedoCommandName))
            using (new WaitCursor())
            {
                UndoRedo.Redo();
            }

            Command.NotifyHistoryChanged();
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = HasProject && View != UI.ViewType.Preview && View != UI.ViewType.Alternate && UndoRedo is not null && UndoRedo.CanRedo;
            Visible = true;
            // Refresh lets the text and tooltip pick up the new action name.
            Refresh();
        }
    }
}
