/*
 * Ribbon command that tells its base insertion command what to insert for the user's points. It
 * supplies a ResultVarTextBox shape type, the quiz's ScorePointsGuid as the bound variable and a
 * labelled points format string. The undo transaction is named after the button's own text.
 */
using System;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shared;
using Zaldaren.Design.Publish;
using Zaldaren.Capture.Resources;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesInsertUserPointsCommand : RibbonResultSlidesInsertShapeOrTextBaseCommand
    {
        private RibbonResultSlidesInsertUserPointsCommand()
        {
            Image = SR.GetSharedImage( SharedImages.iUserPointsSmall16 );
            QuickAccessKey = "U";
            ShapeType = typeof( ResultVarTextBox );
        }

        public override string Text
        {
            get
            {
                return Resources.UserPoints;
            }
        }

        protected override string TransactionName
        {
            get
            {
                return Text;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Resources.UserPointsToolTip;
            }
        }

        /// <summary>
        /// Binds the inserted text to the quiz's points score, which is identified by its GUID.
        /// </summary>
        protected override Guid GetQuizVariable( IQuiz quiz )
        {
            return quiz.ScorePointsGuid;
        }

        protected override string GetVariableFormattingString()
        {
            return ElbeLia.Properties.CaptureResources.Resources.ResultSlidePointsScoreWithLabel;
        }
    }
}
