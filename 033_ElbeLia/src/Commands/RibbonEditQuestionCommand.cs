using Zaldaren.Design.Commands;
using ElbeLia.Shared;
using ElbeLia.UI.Interaction.FormView;

namespace ElbeLia.Commands
{
    public sealed class RibbonEditQuestionCommand : BaseCommand
    {
        internal RibbonEditQuestionCommand()
        {
            Events = ~ProjectEvent.None;
            Image = SR.GetSharedImage("Quiz.EditQuestion32x32.png");
        }

        public override string Text => Properties.Resources.EditQuestion;

        public override string ToolTipTitle => Properties.Resources.EditQuestionToolTip;
        
        protected override void OnExecute(params object[] values)
        {
            // Sets the current slide to itself, which seems meant to trigger the refresh a slide
            // change causes, before the view is switched.
            ProjectProvider.CurrentSlide = ProjectProvider.CurrentSlide;
            // The number 11 is passed as-is.
            View = 11;
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }
    }
}
