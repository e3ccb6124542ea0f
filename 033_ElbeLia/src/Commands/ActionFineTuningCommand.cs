/*
 * Opens the trimming dialog for the current slide when that slide carries recorded actions. The
 * dialog runs inside an undo group that snapshots the current scene first, so the user's edits can
 * be undone as one step. Afterwards the timeline and slide view are repainted. The update step
 * shows the command only for recorded slides but leaves it enabled.
 */
#region

using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Forms.CaptureSettings;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;

#endregion

namespace ElbeLia.Commands;

public sealed class ActionFineTuningCommand : BaseCommand
{
    internal ActionFineTuningCommand()
    {
        Shortcut = System.Windows.Forms.Shortcut.None;
        Events = ProjectEvent.None;
    }

    public override string Text => Resources.AndActionFineTuning;
    public override string ToolTipTitle => Resources.ActionFineTuning;

    protected override void OnExecute(params object[] values)
    {
        if (ProjectProvider.CurrentSlide == null)
        {
            return;
        }

        using (var tran = UndoManager.BeginUndoGrouping(Resources.ActionFineTuning))
        {
            // The scene is registered before the dialog opens so the undo group captures its state
            // prior to any trimming.
            tran.Add(ProjectProvider.CurrentScene);

            if (ProjectProvider.CurrentSlide is Zaldaren.Capture.Recording.IActionContainer actionSlideProvider)
            {
                using (var trimmingForm = new TrimmingForm(actionSlideProvider))
                {
                    trimmingForm.ShowDialog(ProgramState.MainForm);
                }
            }

            // Repainting happens whether or not the dialog was shown, and still inside the undo
            // group.
            ProgramState.MainForm.SlideView.Timeline.Invalidate(true);
            ProgramState.MainForm.SlideView.Invalidate();
        }
    }

    protected override void OnUpdate()
    {
        var currentSlide = ProjectProvider.CurrentSlide as Zaldaren.Capture.Recording.IActionContainer;
        Enabled = HasProject
                  && ProjectProvider.CurrentSlide != null
                  && currentSlide is { Recording: not null };

        // Visibility carries the computed condition; Enabled is then forced to true, so a visible
        // command is always clickable.
        Visible = Enabled;
        Enabled = true;
    }
}
