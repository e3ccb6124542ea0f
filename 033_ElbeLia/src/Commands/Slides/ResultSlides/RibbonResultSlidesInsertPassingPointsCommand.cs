/*
 * Inserts the quiz's passing-points variable onto a result slide, either into text being edited or
 * as a new ResultVarTextBox. Lookup, formatting and insertion all happen in the shape-or-text
 * base. This class supplies only the variable id, the format string and its ribbon label, tooltip,
 * image and key.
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
    internal sealed class RibbonResultSlidesInsertPassingPointsCommand :
        RibbonResultSlidesInsertShapeOrTextBaseCommand
    {
        private RibbonResultSlidesInsertPassingPointsCommand()
        {
            Image = SR.GetSharedImage(SharedImages.PassingScorePoints16Color);
            // PassingPercent uses the same "P" key.
            QuickAccessKey = "P";
            ShapeType = typeof(ResultVarTextBox);
        }

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.PassingPoints))]
        public override string Text => ElbeLia.Properties.Resources.PassingPoints;

        protected override string TransactionName => Text;

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.PassingPointsToolTip))]
        public override string ToolTipTitle => ElbeLia.Properties.Resources.PassingPointsToolTip;

        /// <summary>
        /// Returns the id of the passing-points variable. If the project has no variable with that
        /// id, the base inserts nothing in edit mode, and a new text box keeps its default text.
        /// </summary>
        protected override Guid GetQuizVariable(Zaldaren.Design.Publish.IQuiz quiz)
        {
            return quiz.PassPointsGuid;
        }

        /// <summary>
        /// This format string includes a label, unlike the bare percent format the two percent
        /// commands use.
        /// </summary>
        [Resource(typeof(CaptureResources),
            nameof(CaptureResources.ResultSlidePointsScoreWithLabel))]
        protected override string GetVariableFormattingString() =>
            CaptureResources.ResultSlidePointsScoreWithLabel;
    }
}
