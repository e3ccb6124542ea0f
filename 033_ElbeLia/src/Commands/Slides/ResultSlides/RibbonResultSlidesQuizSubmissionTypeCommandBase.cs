/*
 * Shared base for ribbon options that each stand for one quiz submission type. The text, tooltip
 * and icon come from that type. OnUpdate checks the option whose type matches the current quiz,
 * and OnExecute switches the quiz to the chosen type in one undo step.
 */
using System.Drawing;
using ElbeLia.Commands.TabCommands;
using Zaldaren.Utility;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;
using Zaldaren.Undo;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal abstract class RibbonResultSlidesQuizSubmissionTypeCommandBase : BaseCommand
    {
        public abstract QuizSubmissionType QuizSubmissionType { get; }

        public override string ToolTipTitle
        {
            get
            {
                return QuizSubmissionType.ToToolTip();
            }
        }

        public override string Text
        {
            get
            {
                return QuizSubmissionType.ToDisplayString();
            }
        }

        internal RibbonResultSlidesQuizSubmissionTypeCommandBase()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.TriggerChanged;
            // Reading the abstract property here works because C# runs a subclass's property
            // initializer before this base constructor runs.
            Image = QuizSubmissionType.ToIcon();
        }

        protected override void OnExecute( params object[] values )
        {
            QuizSubmissionType quizSubmissionType;

            // A single QuizSubmissionType argument overrides this option's own type, so one
            // command instance can apply any type. Any other arguments, or none, fall back to the
            // option's own type.
            if ( ( values != null ) && ( values.Length == 1 ) && ( values[0] is QuizSubmissionType ) )
            {
                quizSubmissionType = ( QuizSubmissionType )values[0];
            }
            else
            {
                quizSubmissionType = QuizSubmissionType;
            }

            IQuiz quiz = RibbonTabResultCommand.GetQuiz();

            if ( quiz == null )
            {
                return;
            }

            using ( SubmitTriggerProvider submitTriggerProvider = new SubmitTriggerProvider() )
            {
                // When the provider finds that the quiz already has the target type, nothing is
                // changed and nothing is recorded for undo.
                if ( submitTriggerProvider.ComputeSubmissionType( quiz ) == quizSubmissionType )
                {
                    return;
                }

                using ( IUndoGroup undo = UndoManager.BeginUndoGrouping( Text ) )
                {
                    undo.Add( quiz );

                    quiz.SetQuizSubmissionType( quizSubmissionType, submitTriggerProvider );
                }
            }
        }

        protected override void OnUpdate()
        {
            QuizSubmissionType? quizSubmissionType = RibbonTabResultCommand.GetQuiz()?.QuizSubmissionType;
            // A missing quiz gives a null type, which matches no option, so every option shows
            // unchecked.
            Checked = ( quizSubmissionType == QuizSubmissionType );
        }
    }
}
