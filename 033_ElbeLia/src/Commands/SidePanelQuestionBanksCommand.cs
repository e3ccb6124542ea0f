/*
 * Quizzing side panel entry, shown and enabled together only in the normal and question views. It
 * starts hidden, re-evaluates on history, slide and view changes, and does nothing on execution.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

public sealed class SidePanelQuestionBanksCommand : BaseCommand
{
    private SidePanelQuestionBanksCommand()
    {
        Events |= ProjectEvent.HistoryChanged | ProjectEvent.None | ProjectEvent.CurrentSlideChanged | ProjectEvent.ViewChanged;
        Visible = false;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.Quizzing; }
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
        Visible = View == ValueView.NormalView || View == ValueView.QuestionView;
        Enabled = Visible;
    }
}
