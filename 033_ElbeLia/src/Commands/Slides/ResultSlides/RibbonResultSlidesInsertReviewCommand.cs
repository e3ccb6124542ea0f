using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Localization;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Triggers;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    /// <summary>
    /// Draws a review button on a result slide. The button kind depends on the result interaction
    /// selected when the shape is created. Once the button is placed, a review trigger is attached
    /// to it, built from the button's text and the slide's Guid.
    /// </summary>
    internal sealed class RibbonResultSlidesInsertReviewCommand : RibbonResultSlidesInsertButtonBaseCommand
    {
        private RibbonResultSlidesInsertReviewCommand()
        {
            Image = Shared.SR.GetSharedImage(Shared.SharedImages.QuestionListView32Color_3);
            QuickAccessKey = "V";
            // The command refreshes when the selection or the current slide changes; ResultType
            // depends on what is selected.
            Events = ProjectEvent.ShapeSelectionChanged |
                     ProjectEvent.CurrentSlideChanged;
        }

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.ReviewButton))]
        public override string Text => ElbeLia.Properties.Resources.ReviewButton;

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.ReviewButtonToolTip))]
        public override string ToolTipTitle => ElbeLia.Properties.Resources.ReviewButtonToolTip;

        /// <summary>
        /// Survey result slides get the review-survey button. Every other case, including no
        /// selection, gets review-quiz.
        /// </summary>
        protected override ResultButtons ResultType
        {
            get
            {
                // The as cast turns any non-result interaction into null, so that case falls
                // through to ReviewQuiz.
                var interactionShape = RibbonTabQuestionCommand.GetInteraction() as IResultsInteractionShape;

                if (interactionShape != null &&
                    interactionShape.ResultSlideType == ResultSlideType.Survey)
                {
                    return ResultButtons.ReviewSurvey;
                }

                return ResultButtons.ReviewQuiz;
            }
        }

        protected override void OnAddShape(StageOperationEventArgs e)
        {
            base.OnAddShape(e);

            // Only button shapes get a trigger, and other shapes are left unchanged. The type test
            // also guards against a null shape.
            if (e.Shape is IButtonShape button)
            {
                using (UndoManager.DisableUndoRegistration())
                {
                    // The trigger takes the button's current plain text, which means the label the
                    // button has when it is inserted.
                    button.Triggers.Add(new ReviewQuizTrigger(button.PlainText, ((ICollectionItem)button.Slide).Guid));
                }
            }
        }
    }
}
