/*
 * Survey variant of the feedback-type combo: the constructor sets the display to 100 × 18 and
 * gives each item a 96-pixel minimum width. The drop-down size is left to the combo's Update,
 * which recomputes width and height.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using System.Drawing;
    using Zaldaren.Ribbon.Items;

    /// <summary>
    /// Combo box - Form View - Feedback
    /// </summary>
    internal class RibbonFormViewFeedbackTypeSurveyCommand : RibbonFormViewFeedbackTypeCommand {
        public RibbonFormViewFeedbackTypeSurveyCommand() {
            this.FeedbackComboBox.DisplaySize = new Size(100, 18);
            foreach (GalleryButton item in this.FeedbackComboBox.Items) {
                item.MinimumSize = new Size(96, 22);
            }
        }
    }
}
