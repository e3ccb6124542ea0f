using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Forms;
using ElbeLia.Properties;
using ElbeLia.Shared;
using ElbeLia.Storyboard;

namespace ElbeLia.Commands;

/// <summary>Create the RibbonSBScenePrimaryCommand class.</summary>
public sealed class RibbonSBScenePrimaryCommand : BaseCommand
{
    /// <summary>The ribbon sb scene primary command.</summary>
    internal RibbonSBScenePrimaryCommand()
    {
        this.QuickAccessKey = "SS";
        // Slide and scene moves can change which scene is current, so the checked state is
        // refreshed on those events as well as on project open.
        this.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSceneChanged;
        this.Image = SR.GetSharedImage(SharedImages.StartScene);
    }

    /// <summary>Gets the text of the command.</summary>
    /// <value>The text of the command.</value>
    public override string Text //AccMsg(n/a): shown in storyboard
    {
        get
        {
            if (Project == null)
            {
                return Resources.SetAsNewLineStarting;
            }

            // When the current scene already is the project's starting scene, or the command is
            // disabled, the label names the state instead of offering the action.
            if (!Enabled || Project.Primary == ProjectProvider.CurrentScene)
            {
                return Resources.StartingNewLineScene;
            }

            return Resources.SetAsNewLineStarting;
        }
    }

    /// <summary>Gets the tool tip title.</summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle
    {
        get
        {
            return Resources.StartingSceneToolTip;
        }
    }

    /// <summary>Called when execute.</summary>
    /// <param name="values">Command parameters.</param>
    protected override void OnExecute(params object[] values)
    {
        var command = GetCommand<PrimarySceneCommand>();

        command.Execute();

        // The primary scene just changed, so Update recomputes Checked and the label at once
        // instead of waiting for the next project event.
        Update();
    }

    /// <summary>Called when update.</summary>
    protected override void OnUpdate()
    {
        if (ProjectView is ISlideListControl storyboard)
        {
            // Only one selected storyboard item counts, so a multi-selection never sets the
            // starting scene.
            Enabled = (ProjectProvider.CurrentScene != null) && storyboard.SelectedItemCount == 1;
        }
        else
        {
            Enabled = false;
        }

        // Enabled is computed first so Project is only read once a storyboard view and a current
        // scene exist.
        Checked = Enabled && (Project.Primary == ProjectProvider.CurrentScene);
        Visible = true;

        Refresh();
    }
}
