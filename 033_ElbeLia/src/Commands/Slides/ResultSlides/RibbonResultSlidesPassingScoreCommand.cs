/*
 * Ribbon widget command that shows and edits the current quiz's passing score in a whole-number
 * percentage spinner running from 0 to 100. OnUpdate pushes the quiz's value into the spinner and
 * decides whether the spinner is enabled. The spinner's ValueChanged handler writes user changes
 * back to the quiz inside an undo group, and skips changes made while the command is updating.
 * Pressing Enter in the spinner's text box moves focus to the slide view.
 */
using System;
using System.Windows.Forms;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Commands.TabCommands;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;
using Zaldaren.Undo;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal class RibbonResultSlidesPassingScoreCommand : BaseCommand, IRibbonWidgetCommand
    {
        private RibbonSpinner spinner;

        internal RibbonResultSlidesPassingScoreCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
            QuickAccessKey = "D";
        }

        public RibbonSpinner Spinner
        {
            get
            {
                // The spinner is created lazily on first access and wired to this command once.
                // Widget and OnUpdate both reach it through this property.
                if ( spinner == null )
                {
                    spinner = new RibbonSpinner
                    {
                        Command = this,
                        Minimum = 0,
                        Maximum = 100,
                        Increment = 1,
                        DecimalPlaces = 0,
                        Suffix = "%"
                    };

                    spinner.SpinButtonEx.Width = 75;
                    spinner.ValueChanged += spinner_ValueChanged;
                    spinner.SpinButtonEx.TextBox.KeyDown += SpinButtonEx_KeyDown;
                }

                return spinner;
            }
        }

        public override string Text
        {
            get
            {
                return Resources.PassingScoreColon;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Resources.PassingScoreValueTooltip;
            }
        }

        public Zaldaren.Ribbon.Items.WidgetBase Widget
        {
            get
            {
                return Spinner;
            }
        }

        protected override void OnExecute( params object[] values )
        {
        }

        protected override void OnUpdate()
        {
            //now always visible
            Visible = true;

            IQuiz quiz = RibbonTabResultCommand.GetQuiz();

            // Enabled only when a project is open and the quiz either scores by questions or must
            // be passed. A null quiz makes both of these tests false.
            Enabled = HasProject && ( quiz?.ResultsMode == Zaldaren.Enums.QuizResultsMode.Questions || quiz?.MustPass == true );

            if ( quiz != null )
            {
                Spinner.Value = quiz.PassingScore;
            }
        }

        private void spinner_ValueChanged( object sender, EventArgs e )
        {
            // Values set while IsUpdating is true are skipped. The inequality test below also
            // skips values equal to the quiz's current score, so copying the score into the
            // spinner creates no undo step.
            if ( !IsUpdating )
            {
                IQuiz quiz = RibbonTabResultCommand.GetQuiz();

                if ( quiz != null && quiz.PassingScore != Spinner.Value )
                {
                    using ( IUndoGroup undo = UndoManager.BeginUndoGrouping( Resources.PassingScore ) )
                    {
                        undo.Add( quiz );

                        // The quiz is added to the undo group before the change, so the edit
                        // undoes as one step named after the passing score. The int cast loses
                        // nothing because the spinner has no decimal places.
                        quiz.PassingScore = ( int )Spinner.Value;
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

            if ( disposing )
            {
                // The spinner is disposed only if it was ever created. The field is then cleared,
                // so a later read of Spinner would build a new spinner.
                if ( spinner != null )
                {
                    spinner.Dispose();
                    spinner = null;
                }
            }
        }
    }
}
