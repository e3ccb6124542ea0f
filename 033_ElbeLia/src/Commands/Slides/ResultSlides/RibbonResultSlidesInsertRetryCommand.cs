/*
 * Draws a retry button on a result slide and wires it up. The button base creates a RetryQuiz
 * ResultButtonShape. Once it is placed, a reset-quiz trigger for the slide is attached, followed
 * by a jump to the quiz's first slide when a quiz can be found.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Localization;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Triggers;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesInsertRetryCommand : RibbonResultSlidesInsertButtonBaseCommand
    {
        private RibbonResultSlidesInsertRetryCommand()
        {
            Image = Shared.SR.GetSharedImage(Shared.SharedImages.Redo16Color_0);
            QuickAccessKey = "E";
            // The command refreshes when the shape selection or the current slide changes, so its
            // state follows the result slide being worked on.
            Events = ProjectEvent.ShapeSelectionChanged |
                     ProjectEvent.CurrentSlideChanged;
        }

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.RetryButton))]
        public override string Text => ElbeLia.Properties.Resources.RetryButton;

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.RetryButtonToolTip))]
        public override string ToolTipTitle => ElbeLia.Properties.Resources.RetryButtonToolTip;

        protected override ResultButtons ResultType => ResultButtons.RetryQuiz;

        protected override void OnAddShape(StageOperationEventArgs e)
        {
            base.OnAddShape(e);

            var shape = e.Shape;

            // If no shape was produced, no triggers are attached.
            if (shape != null)
            {
                using var _ = UndoManager.DisableUndoRegistration();

                // The reset trigger is added before the jump trigger, so it comes first in the
                // shape's trigger list.
                shape.Triggers.Add(new ResetQuizTrigger(((ICollectionItem)shape.Slide).Guid));

                // If no quiz is found, the button gets only the reset trigger and no jump.
                var quiz = RibbonTabResultCommand.GetQuiz();

                if (quiz != null)
                {
                    var firstSlide = (ICollectionItem)quiz.GetFirstSlideInQuiz();

                    // If the quiz has no first slide, the jump trigger gets Guid.Empty instead of
                    // being skipped.
                    var resetTrigger = new GotoFirstSlideInQuizTrigger(firstSlide?.Guid ?? Guid.Empty);

                    shape.Triggers.Add(resetTrigger);
                }
            }
        }
    }
}
