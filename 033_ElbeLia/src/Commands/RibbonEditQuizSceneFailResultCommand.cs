/*
 * Ribbon command for the quiz scene's fail result. It carries an image, labels and the FF
 * quick-access key. Execute does nothing here, and OnUpdate keeps it always enabled and visible.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Shared;

namespace ElbeLia.Commands
{
    public sealed class RibbonEditQuizSceneFailResultCommand : BaseCommand
    {
        internal RibbonEditQuizSceneFailResultCommand()
        {
            // Listens to every flag bit outside ProjectEvent.None.
            Events = ~ProjectEvent.None;
            Image = SR.GetSharedImage("Quiz.resultFail16.png");
            QuickAccessKey = "FF";
        }

        public override string Text => Properties.Resources.FailResult;

        public override string ToolTipTitle => Properties.Resources.FailResultToolTip;
        
        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }
    }
}
