/*
 * Start/end frame toggle command that does nothing when run. It is shown and enabled together only
 * when the main form exists and its slide view holds a slide; the form null check short-circuits
 * first.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class ToggleStartEndFrameCommand : BaseCommand
    {
        internal ToggleStartEndFrameCommand()
        {
        }

        public override string Text => Resources.ToggleStartEndFrame;

        public override string ToolTipTitle => Resources.ToggleStartEndFrame;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate() =>
            Visible = Enabled = ElbeLia.ProgramState.MainForm != null &&
                                ElbeLia.ProgramState.MainForm.SlideView.Slide != null;
    }
}
