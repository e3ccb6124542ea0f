/*
 * Ribbon option that makes the current quiz's timer start when the course starts. It is checked
 * whenever that is the quiz's timer mode.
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
    internal sealed class RibbonResultSlidesStartTimerFirstSlideCommand : BaseCommand
    {
        public override string Text
        {
            get
            {
                return Shared.Properties.Resources.WithFirstSlide;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Shared.Properties.Resources.WithFirstSlideToolTip;
            }
        }

        internal RibbonResultSlidesStartTimerFirstSlideCommand()
        {
            Image = StockResources.GetSharedImage( StockImages.iTimerAll16 );
            QuickAccessKey = "T";
        }

        protected override void OnExecute( params object[] values )
        {
            IQuiz quiz = RibbonTabResultCommand.GetQuiz();

            // With no quiz, or with the mode already StartOnCourseStart, the method leaves early,
            // so no empty or duplicate undo step is recorded.
            if ( quiz == null || quiz.TimerMode == TimerMode.StartOnCourseStart )
            {
                return;
            }

            // Registering the quiz with the group before setting TimerMode lets a single undo,
            // named with the start-timer text, bring back the earlier mode.
            using ( IUndoGroup group = UndoManager.BeginUndoGrouping( Shared.Properties.Resources.StartTimer ) )
            {
                group.Add( quiz );

                quiz.TimerMode =  TimerMode.StartOnCourseStart;
            }
        }

        protected override void OnUpdate()
        {
            IQuiz quiz = RibbonTabResultCommand.GetQuiz();

            Checked = ( quiz != null ) && ( quiz.TimerMode == TimerMode.StartOnCourseStart );
        }
    }
}
