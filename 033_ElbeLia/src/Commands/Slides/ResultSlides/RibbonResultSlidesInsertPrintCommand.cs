/*
 * Draws a print-results button on a result slide. The button base creates the ResultButtonShape of
 * kind PrintResults. After the shape is added, a trigger that prints the quiz results for that
 * slide is attached to it.
 */
using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Triggers;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesInsertPrintCommand : RibbonResultSlidesInsertButtonBaseCommand
    {
        private RibbonResultSlidesInsertPrintCommand()
        {
            Image = Shared.SR.GetSharedImage(Shared.SharedImages.Print32Color_0);
            QuickAccessKey = "R";
        }

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.PrintButton))]
        public override string Text => ElbeLia.Properties.Resources.PrintButton;

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.PrintButtonToolTip))]
        public override string ToolTipTitle => ElbeLia.Properties.Resources.PrintButtonToolTip;

        protected override ResultButtons ResultType => ResultButtons.PrintResults;

        protected override void OnAddShape(StageOperationEventArgs e)
        {
            // The base must run first because it places the shape and resets the checked state
            // before the trigger is attached.
            base.OnAddShape(e);

            var shape = e.Shape;

            // Undo recording stays off for the rest of the method, so attaching the trigger does
            // not add an undo step of its own.
            using var _ = UndoManager.DisableUndoRegistration();

            // A null shape skips the trigger. The slide is cast to ICollectionItem to get its
            // Guid, and that cast throws if the slide does not implement the interface.
            shape?.Triggers.Add(new PrintQuizResultsTrigger(((ICollectionItem)shape.Slide).Guid));
        }
    }
}
