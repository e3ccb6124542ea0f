using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

/// <summary>
/// Makes the selected slide the primary slide of the current scene inside one undo group.
/// </summary>
public sealed class PrimarySlideCommand : BaseCommand
{
    internal PrimarySlideCommand()
    {
        Enabled = false;
        Visible = true;
        Image = StockResources.GetSharedImage(StockImages.Empty);
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.ViewChanged;
        QuickAccessKey = "PS";
    }

    public override string Text => Resources.Primary;

    public override string ToolTipTitle => Resources.PrimarySlideToolTip;

    protected override void OnExecute(params object[] values)
    {
        // The group has no history data added here, so the assignment itself must record anything
        // that undo needs.
        using (Windows.Forms.CommandBase.UndoManager.BeginUndoGrouping(Resources.PrimarySlide))
        {
            ProgramState.CurrentScene.Primary = ProjectProvider.CurrentSlide;
        }
    }

    protected override void OnUpdate()
    {
        Enabled = HasProject && ProjectProvider.CurrentSlide is not null;
        Visible = true;

        // Unchecked whenever either the scene or the slide is missing, so no null comparison
        // decides the state.
        Checked = ProgramState.CurrentScene is not null && ProjectProvider.CurrentSlide is not null &&
                  ProgramState.CurrentScene.Primary == ProjectProvider.CurrentSlide;
    }
}
