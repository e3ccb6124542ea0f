/*
 * Closes the current project: commits slide edits, asks the project file whether it can close,
 * then saves. Teardown closes slide pages, unbinds the project view and clears formatter context
 * before closing the file. It then switches to the start view unless the first argument is true.
 */
namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Enums;

public class CloseCommand : BaseCommand
{
    protected internal CloseCommand()
    {
        this.Events = ProjectEvent.CurrentProjectChanged;
        // Starts disabled and hidden; OnUpdate later enables it but keeps it hidden.
        this.Enabled = false;
        this.Visible = false;
    }

    public override string Text => Resources.CloseCommandText;

    public override string ToolTipTitle => Resources.CloseCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        SlideView?.Commit(false, true);

        if (ProjectFile.Current != null)
        {
            // A refusal from CanClose ends the command before any save is attempted.
            if (!ProjectFile.Current.CanClose())
            {
                return;
            }
        }

        // make sure we are saved.
        if (Save(true))
        {
            if (ProjectFile.Current != null)
            {
                ShowAiAvatarGenerationInProgressIfNeeded();

                MainForm?.CloseSlidePages();
                ProjectView?.Unbind();

                FormatterContext.Clear();

                ProjectFile.Current.Close();
                // Cleared after Close so later code sees no open project.
                ProjectFile.Current = null;
            }

            // values[0] is cast to bool, so a first argument must be a bool.
            if (!IsNullOrEmpty(values) && (bool)values[0])
            {
                return;
            }

            View = ProjectViewType.Start;
        }
    }

    protected override void OnUpdate()
    {
        this.Enabled = true;
        this.Visible = false;
    }
}
