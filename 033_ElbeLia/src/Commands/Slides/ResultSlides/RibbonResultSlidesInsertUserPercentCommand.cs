/*
 * Inserts the user's score-percent variable onto a result slide. The shape-or-text base finds the
 * variable by id and formats it. The result goes either into text being edited or into a new
 * ResultVarTextBox.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shared;
using CaptureResources = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesInsertUserPercentCommand : RibbonResultSlidesInsertShapeOrTextBaseCommand
    {
        private RibbonResultSlidesInsertUserPercentCommand()
        {
            Image = SR.GetSharedImage(SharedImages.UserScorePercent16Color);
            // "U" keeps this command apart from the two passing-score commands, which both use
            // "P".
            QuickAccessKey = "U";
            ShapeType = typeof(ResultVarTextBox);
        }

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.UserScorePercent))]
        public override string Text => ElbeLia.Properties.Resources.UserScorePercent;

        protected override string TransactionName => Text;

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.UserScorePercentToolTip))]
        public override string ToolTipTitle => ElbeLia.Properties.Resources.UserScorePercentToolTip;

        /// <summary>
        /// Returns the user-score percent id, which the base looks up in the project's variables.
        /// If none matches, nothing is inserted while editing.
        /// </summary>
        protected override Guid GetQuizVariable(Zaldaren.Design.Publish.IQuiz quiz)
        {
            return quiz.ScorePctGuid;
        }

        /// <summary>
        /// This is the same format string the passing-percent command uses, so only the variable
        /// differs.
        /// </summary>
        [Resource(typeof(CaptureResources), nameof(CaptureResources.ResultSlidePercentScore))]
        protected override string GetVariableFormattingString() =>
            CaptureResources.ResultSlidePercentScore;
    }
}
