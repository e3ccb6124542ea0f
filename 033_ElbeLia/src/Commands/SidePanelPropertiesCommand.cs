using Zaldaren.Design.Commands;
using Zaldaren.Resources.Properties;

namespace ElbeLia.Commands;

public sealed class SidePanelPropertiesCommand : BaseCommand
{
    private SidePanelPropertiesCommand()
    {
        Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.HistoryChanged | ProjectEvent.None;
        Visible = false;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.Properties; }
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

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        // Shown while editing a project or in question view; enabled only with a current slide.
        var visible = EditingProject || View == Enums.ValueView.QuestionView;
        Visible = visible;
        Enabled = visible && ProjectProvider.CurrentSlide is not null;
    }
}
