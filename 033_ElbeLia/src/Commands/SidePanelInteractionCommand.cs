using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Forms.FormView;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands;

public sealed class SidePanelInteractionCommand : BaseCommand
{
    private SidePanelInteractionCommand()
    {
        Events |= ProjectEvent.HistoryChanged
                  | ProjectEvent.CurrentSlideChanged
                  | ProjectEvent.ViewChanged
                  | ProjectEvent.None;

        Visible = false;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Properties.Resources.Question; }
    }

    /// <inheritdoc />
    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        
    }

    IInteractionBaseShape? GetSelectedInteraction()
    {
        return RibbonFreeFormInteractionCommand.GetSelectedInteraction();
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        IInteractionBaseShape? interaction = GetSelectedInteraction();
        // && binds tighter than or, so this reads (selected, non-results interaction and
        // QuestionView) or StateView; in StateView it is visible even with no selection.
        Visible = interaction is not null && interaction is not IResultsInteractionShape && View is ValueView.QuestionView or ValueView.StateView;
        Enabled = Visible;

        // Refreshes the question panel on every update, whether the command is visible or not.
        QuestionSidePanel.Instance?.UpdateControls();
    }
}
