using System;
using System.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Commands.TabCommands;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;
using Zaldaren.Undo;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    /// <summary>
    /// Ribbon spinner for the quiz time limit, in whole minutes. It is enabled only for a timed quiz.
    /// </summary>
    internal class RibbonResultSlidesEndQuizAfterCommand : BaseCommand, IRibbonWidgetCommand
    {
        private RibbonSpinner spinner;

        internal RibbonResultSlidesEndQuizAfterCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        }

        public RibbonSpinner Spinner
        {
            get
            {
                if ( spinner == null )
                {
                    spinner = new RibbonSpinner
                    {
                        Command = this,
                        Minimum = 1,
                        Maximum = 999,
                        Increment = 1,
                        DecimalPlaces = 0
                    };

                    spinner.SpinButtonEx.Width = 75;
                    spinner.ValueChanged += spinner_ValueChanged;
                    spinner.SpinButtonEx.TextBox.KeyDown += SpinButtonEx_KeyDown;
                }

                return spinner;
            }
        }

        public override string Text => Resources.EndQuizAfter;

        public override string ToolTipTitle => Resources.EndQuizAfter;

        public Zaldaren.Ribbon.Items.WidgetBase Widget => Spinner;

        protected override void OnExecute( params object[] values )
        {
        }

        protected override void OnUpdate()
        {
            IQuiz quiz = RibbonTabResultCommand.GetQuiz();

            Enabled = HasProject && quiz?.Timed == true;

            if ( quiz != null )
            {
                // ValueChanged is ignored while IsUpdating is set, so a refresh adds no undo step.
                Spinner.Value = quiz.TimeLimit.TotalMinutes;
            }
        }

        private void spinner_ValueChanged( object sender, EventArgs e )
        {
            if ( !IsUpdating )
            {
                IQuiz quiz = RibbonTabResultCommand.GetQuiz();
                TimeSpan limit = TimeSpan.FromMinutes( Spinner.Value );

                if ( quiz != null && quiz.TimeLimit != limit )
                {
                    using ( IUndoGroup undo = UndoManager.BeginUndoGrouping( Resources.EndQuizAfter ) )
                    {
                        undo.Add( quiz );

                        quiz.TimeLimit = limit;
                    }
                }
            }
        }

        private void SpinButtonEx_KeyDown( object sender, KeyEventArgs e )
        {
            if ( e.KeyCode == Keys.Enter )
            {
                SlideView.Focus();
            }
        }

        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );

            if ( disposing && spinner != null )
            {
                spinner.Dispose();
                spinner = null;
            }
        }
    }
}
