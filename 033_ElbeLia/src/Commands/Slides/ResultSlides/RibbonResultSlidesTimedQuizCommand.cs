/*
 * Ribbon toggle for whether the current quiz is timed. Executing flips Checked, and OnCheckChanged
 * turns a change of Checked into an undoable write of quiz.Timed. OnUpdate copies quiz.Timed back
 * into Checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Shared;
using ElbeLia.Commands.TabCommands;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesTimedQuizCommand : BaseCommand
    {
        internal RibbonResultSlidesTimedQuizCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
            Image = Shared.SR.GetSharedImage( SharedImages.iTimer16 );
            QuickAccessKey = "T";
        }

        public override string Text
        {
            get
            {
                return Resources.TimedQuiz;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Resources.TimedQuizTooltip;
            }
        }

        protected override void OnExecute( params object[] values )
        {
            IQuiz quiz = RibbonTabResultCommand.GetQuiz();

            if ( quiz != null )
            {
                // Flips Checked only and leaves the quiz write to OnCheckChanged. With no quiz,
                // nothing is toggled.
                Checked = !Checked;
            }
        }

        protected override void OnCheckChanged( EventArgs e )
        {
            base.OnCheckChanged( e );

            IQuiz quiz = RibbonTabResultCommand.GetQuiz();

            // When Checked already equals quiz.Timed, as after OnUpdate copies it, no undo group
            // is opened and the quiz is not written.
            if ( quiz != null && quiz.Timed != Checked )
            {
                using ( var undo = UndoManager.BeginUndoGrouping( Resources.TimedQuiz ) )
                {
                    undo.Add( quiz );

                    quiz.Timed = Checked;
                }
            }
        }

        protected override void OnUpdate()
        {
            IQuiz quiz = RibbonTabResultCommand.GetQuiz();

            if ( quiz != null )
            {
                // With no quiz, Checked keeps its last value.
                Checked = quiz.Timed;
            }

        }
    }
}
