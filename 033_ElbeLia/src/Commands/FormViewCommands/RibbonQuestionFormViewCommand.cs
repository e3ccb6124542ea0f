/*
 * Form View half of the form/slide view toggle pair: executing sets the shared static
 * BaseCommand.View to exView.FormView. Each update, including those raised on CurrentSlideChanged,
 * checks the button only while the shared view equals that value.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands;
    using ElbeLia.Properties;
    using ElbeLia.Shared;

    /// <summary>
    /// Toggle button - Form view/Slide view - Form view button
    /// </summary>
    internal sealed class RibbonQuestionFormViewCommand : BaseCommand {

        public override string Text => Resources.FormNewlineView;

        public override string ToolTipTitle => string.Empty;

        public RibbonQuestionFormViewCommand() {
            this.Image = SR.GetSharedImage(SharedImages.Question24x24);
            this.Events = ProjectEvent.CurrentSlideChanged;
        }

        protected override void OnExecute(params object[] values) {
            BaseCommand.View = (int)ElbeLia.Design.exView.FormView;
        }

        protected override void OnUpdate() {
            this.Checked = BaseCommand.View == (int)ElbeLia.Design.exView.FormView;
        }
    }
}
