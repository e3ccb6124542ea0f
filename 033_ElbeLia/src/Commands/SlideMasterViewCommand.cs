/*
 * Base for commands that switch the slide strip to a given master mode and enter or leave the
 * master slide view. Subclasses supply StripMode, and the command is checked only when the master
 * view is open in its own mode.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Controls;
using ElbeLia.Forms.FormView;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

internal abstract class SlideMasterViewCommand : BaseCommand
{
    protected abstract SlideMasterStripMode StripMode { get; }

    internal SlideMasterViewCommand()
    {
        Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
        Enabled = false;
        Visible = true;
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        if (HasProject)
        {
            bool changedMode = false;
            // Set the strip view mode
            if (SlideView is exSlideView exSlideView)
            {
                changedMode = exSlideView.Mode != StripMode;
                exSlideView.Mode = StripMode;
            }

            // Acts as a toggle. Example: in the master view with mode A, a command with mode B
            // sets changedMode to true and re-enters the master view. A command with mode A calls
            // GoBack instead.
            if (View is not ValueView.EditMasterView || changedMode)
            {
                SlideView!.EnterMasterSlideView();
            }
            else
            {
                MainForm!.GoBack();
            }

            // Update to make sure we synchronize states
            Command.GetCommand("RibbonSlideMasterView").Update();
            Command.GetCommand("RibbonFeedbackSlideMasterView").Update();
        }
    }
    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = HasProject && View != ValueView.PreviewView;

        // If the slide view is not an exSlideView, being in the master view alone marks the
        // command checked.
        var @checked = View is ValueView.EditMasterView;
        if (@checked)
        {
            if (SlideView is exSlideView exSlideView)
                @checked = exSlideView.Mode == StripMode;
        }

        Checked = @checked;
    }
}
