/*
 * Slide View half of the form/slide view toggle pair: executing stores exView.Slide in the shared
 * static BaseCommand.View, the same field the Form View button writes. Each update, including
 * those raised on CurrentSlideChanged, checks the button only while that field equals
 * exView.Slide.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands;
    using ElbeLia.Forms;
    using ElbeLia.Properties;
    using ElbeLia.Shared;
    using ElbeLia.Design;

    /// <summary>
    /// Toggle button - Form view/Slide view - Slide View Button
    /// </summary>
    internal sealed class RibbonQuestionSlideViewCommand : BaseCommand {

        public override string Text => Resources.SlideNewlineView;

        public override string ToolTipTitle => string.Empty;

        public RibbonQuestionSlideViewCommand() {
            this.Image = SR.GetSharedImage(SharedImages.CursorArrow24x24);
            this.Events = ProjectEvent.CurrentSlideChanged;
        }

        protected override void OnExecute(params object[] values) {
            BaseCommand.View = (int)exView.Slide;
        }

        protected override void OnUpdate() {
            this.Checked = BaseCommand.View == (int)exView.Slide;
        }
    }
}
