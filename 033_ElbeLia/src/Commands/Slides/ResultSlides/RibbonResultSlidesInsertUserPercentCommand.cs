using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using ElbeLia.Commands.Shapes;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shared;
using CaptureResources = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    /// <summary>
    /// Inserts the user's score percentage variable as text into a text edit, or as a new text box.
    /// </summary>
    internal sealed class RibbonResultSlidesInsertUserPercentCommand : RibbonResultSlidesInsertShapeOrTextBaseCommand
    {
        private RibbonResultSlidesInsertUserPercentCommand()
        {
            Image = SR.GetSharedImage(SharedImages.UserScorePercent16Color);
            QuickAccessKey = "U";
            ShapeType = typeof(ResultVarTextBox);
        }

        [Resource(typeof(Storyline.Properties.Resources), nameof(Storyline.Properties.Resources.UserScorePercent))]
        public override string Text => Storyline.Properties.Resources.UserScorePercent;

        protected override string TransactionName => Text;

        [Resource(typeof(Storyline.Properties.Resources), nameof(Storyline.Properties.Resources.UserScorePercentToolTip))]
        public override string ToolTipTitle => Storyline.Properties.Resources.UserScorePercentToolTip;

        /// <summary>
        /// Picks the project variable that holds the user's score percentage.
        /// </summary>
        protected override Guid GetQuizVariable(Design.Publish.IQuiz quiz)
        {
            return quiz.ScorePctGuid;
        }

        [Resource(typeof(CaptureResources), nameof(CaptureResources.ResultSlidePercentScore))]
        protected override string GetVariableFormattingString() =>
            CaptureResources.ResultSlidePercentScore;
    }
}
