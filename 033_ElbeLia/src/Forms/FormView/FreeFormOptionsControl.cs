/*
 * Shows a free-form interaction warning for the current slide, looked up again from
 * ProjectProvider on every call. ShouldShow is true only for a free-form interaction that is not
 * drag-and-drop. UpdateControls shows the warning when the slide does not support that
 * interaction.
 */
namespace ElbeLia.Forms.FormView
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;
    using Zaldaren.Windows.Forms;

    public sealed partial class FreeFormOptionsControl : BaseUserControl
    {
        public bool ShouldShow
        {
            get
            {
                var ffinteraction = this.GetFFInteraction();
                return ffinteraction != null && !(ffinteraction is IDragDropInteractionShape);
            }
        }

        public FreeFormOptionsControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Null when the current slide is not a storyline slide or its interaction is not
        /// free-form.
        /// </summary>
        private IFreeFormInteractionBaseShape GetFFInteraction()
        {
            var currentSlide = ProjectProvider.CurrentSlide as IStorylineSlideBase;
            if (currentSlide != null)
            {
                return currentSlide.GetInteraction() as IFreeFormInteractionBaseShape;
            }

            return null;
        }

        public void UpdateControls()
        {
            var ffinteraction = this.GetFFInteraction();
            // With no free-form interaction the label keeps its previous text and visibility.
            if (ffinteraction != null)
            {
                this.freeFormWarningLabel.Visible = !ffinteraction.SlideSupportsInteraction;
                this.freeFormWarningLabel.LabelText = FreeFormWarningLabel.StandardFormViewWarning;
            }
        }
    }
}
