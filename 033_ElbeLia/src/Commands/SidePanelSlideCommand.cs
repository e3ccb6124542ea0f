using Zaldaren.Design.Commands;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

public sealed class SidePanelSlideCommand : BaseCommand
{
    private SidePanelSlideCommand()
    {
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.SlideProperties; }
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
        // Shown only in normal and question view; enabled only with a current slide, regardless of
        // view.
        Visible = View == Enums.ValueView.NormalView || View == Enums.ValueView.QuestionView;
        Enabled = ProjectProvider.CurrentSlide is not null;
    }
}
