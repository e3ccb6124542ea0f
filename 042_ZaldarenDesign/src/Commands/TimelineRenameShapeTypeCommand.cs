/*
 * A command that offers to rename the shape type of the one selected timeline item, with that
 * item's type name shown in the menu text. SelectedName returns a name only when exactly one child
 * is selected; Text, OnUpdate and OnExecute all depend on that. Execution calls
 * Timeline.UpdateShapeTypeName inside a named undo group.
 */
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Commands
{
    public sealed class TimelineRenameShapeTypeCommand : BaseCommand
    {
        private TimelineRenameShapeTypeCommand()
        {
        }

        public override string Text
        {
            get
            {
                // With no selected name, the text is empty; otherwise the name is put into the
                // resource format string.
                if (string.IsNullOrEmpty(SelectedName))
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format(Properties.Resources.TimelineRenameShapeTypeCommandText, SelectedName);
                }
            }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            // The single-selection check is repeated here rather than relying on OnUpdate having
            // disabled the command.
            if (Zaldaren.Design.ProjectFile.TimelineService.TimeManager.GetSelectedChildrenAsITime(true).Count == 1)
            {
                using (CommandBase.UndoManager.BeginUndoGrouping(
                    Design.Properties.Resources.TimelineRenameShapeTypeCommandTransactionName, null))
                {
                    Timeline.UpdateShapeTypeName();
                }
            }
        }


        protected override void OnUpdate()
        {
            var name = SelectedName;
            // The command is hidden and disabled together whenever SelectedName is null or empty.
            this.Enabled = !string.IsNullOrEmpty(name);
            this.Visible = this.Enabled;
            this.Refresh();
        }


        public string SelectedName
        {
            get
            {
                // If any link in the ProjectFile, TimelineService, TimeManager chain is null, the
                // result is null, so the command hides instead of failing.
                if (ProjectFile == null || ProjectFile.TimelineService == null || ProjectFile.TimelineService.TimeManager == null)
                {
                    return null;
                }

                var sel = Zaldaren.Design.ProjectFile.TimelineService.TimeManager.GetSelectedChildrenAsITime(true);
                if (sel.Count == 1)
                {
                    var name = sel[0].TypeName;
                    // Names longer than 50 characters are cut to their first 49. A 60-character
                    // name becomes 49 characters, while a name of exactly 50 is left unchanged.
                    if (name.Length > 50)
                    {
                        name = name.Substring(0, 49);
                    }
                    return name;
                }
                // Zero selected items, or more than one, give null.
                return null;
            }
        }
    }
}
