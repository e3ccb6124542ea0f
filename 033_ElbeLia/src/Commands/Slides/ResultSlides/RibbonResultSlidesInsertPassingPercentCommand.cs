/*
 * Inserts the quiz's passing-percent variable onto a result slide. The work is done by the
 * shape-or-text base class: the base finds the variable through GetQuizVariable, builds the text
 * from GetVariableFormattingString and the variable's name, and then either inserts it into text
 * being edited or places it in a new ResultVarTextBox.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shared;
using CaptureResources = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Commands.Slides.ResultSlides;

internal sealed class RibbonResultSlidesInsertPassingPercentCommand : RibbonResultSlidesInsertShapeOrTextBaseCommand
{
    private RibbonResultSlidesInsertPassingPercentCommand()
    {
        Image = SR.GetSharedImage(SharedImages.PassingScorePercent16Color);
        // PassingPoints uses the same "P" key.
        QuickAccessKey = "P";
        ShapeType = typeof(ResultVarTextBox);
    }

    [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.PassingScorePercent))]
    public override string Text => ElbeLia.Properties.Resources.PassingScorePercent;

    protected override string TransactionName => Text;

    [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.PassingScorePercentToolTip))]
    public override string ToolTipTitle => ElbeLia.Properties.Resources.PassingScorePercentToolTip;

    /// <summary>
    /// Returns the quiz's passing-percent variable id. The base looks this id up in the project's
    /// variables and does nothing if it is not found.
    /// </summary>
    protected override Guid GetQuizVariable(Zaldaren.Design.Publish.IQuiz quiz)
    {
        return quiz.PassPctGuid;
    }

    /// <summary>
    /// Uses the same percent format string as the user-percent command, so the only difference
    /// between the two is which variable is inserted.
    /// </summary>
    [Resource(typeof(CaptureResources), nameof(CaptureResources.ResultSlidePercentScore))]
    protected override string GetVariableFormattingString() =>
        CaptureResources.ResultSlidePercentScore;
}
