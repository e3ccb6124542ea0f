/*
 * Ribbon option that makes the current quiz's timer start on the first interaction. It shows as
 * checked when that is already the quiz's timer mode.
 */
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Commands.TabCommands;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;
using Zaldaren.Enums;
using Zaldaren.Undo;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesStartTimerFirstQuestionCommand : BaseCommand
    {
        public override string Text
        {
            get
            {
                return Shared.Properties.Resources.WithFirstQuestion;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Shared.Properties.Resources.WithFirstQuestionToolTip;
            }
        }

        internal RibbonResultSlidesStartTimerFirstQuestionCommand()
        {
            Image = StockResources.GetSharedImage( StockImages.iTimerRun16 );
            QuickAccessKey = "T";
        }

        protected override void OnExecute( params object[] values )
        {
            IQuiz quiz = RibbonTabResultCommand.GetQuiz();

            // Returns without an undo step when there is no quiz or the mode is already
            // StartOnFirstInteraction, so repeated clicks add nothing to the undo history.
            if ( quiz == null || quiz.TimerMode == TimerMode.StartOnFirstInteraction )
            {
                return;
            }

            // The quiz joins the group before its mode changes, so one undo step, labelled with
            // the start-timer text, restores the previous timer mode.
            using ( IUndoGroup group = UndoManager.BeginUndoGrouping( Shared.Properties.Resources.StartTimer ) )
            {
                group.Add( quiz );

                quiz.TimerMode =  TimerMode.StartOnFirstInteraction;
            }
        }

        protected override void OnUpdate()
        {
            IQuiz quiz = RibbonTabResultCommand.GetQuiz();

            Checked = ( quiz != null ) && ( quiz.TimerMode == TimerMode.StartOnFirstInteraction );
        }
    }
}
