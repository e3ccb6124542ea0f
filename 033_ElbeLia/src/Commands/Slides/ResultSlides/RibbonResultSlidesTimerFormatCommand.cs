/*
 * Ribbon widget command that hosts the timer format combo box and keeps it in step with the
 * project. OnUpdate enables the combo only for a timed quiz and refreshes its list and selection.
 * All edits are made by the combo itself, so OnExecute does nothing.
 */
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal class RibbonResultSlidesTimerFormatCommand : BaseCommand, IRibbonWidgetCommand
    {
        private RibbonResultSlidesTimerFormatCombo combo;

        public RibbonResultSlidesTimerFormatCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
            QuickAccessKey = "F";
        }

        public RibbonResultSlidesTimerFormatCombo TimerCombo
        {
            get
            {
                // The combo is created lazily on first access and linked back to this command.
                // Widget and OnUpdate share this one instance.
                if (combo == null)
                {
                    combo = new RibbonResultSlidesTimerFormatCombo();
                    combo.Command = this;
                }
                return combo;
            }
        }

        protected override void OnUpdate()
        {
            IQuiz quiz = TabCommands.RibbonTabResultCommand.GetQuiz();

            // With no quiz, Enabled keeps whatever value it had, but the combo is still refreshed
            // below.
            if (quiz != null)
            {
                Enabled = quiz.Timed;
            }

            TimerCombo.Update();
        }

        protected override void OnExecute( params object[] values )
        {
        }

        public override string Text
        {
            get
            {
                return Resources.TimerFormatColon;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return string.Empty;
            }
        }

        public WidgetBase Widget
        {
            get
            {
                return TimerCombo;
            }
        }
    }
}
