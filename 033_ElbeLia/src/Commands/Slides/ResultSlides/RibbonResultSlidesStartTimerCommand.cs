/*
 * A ribbon command that hosts the timer-mode combo as its widget. It refreshes on shape-selection
 * or project changes. OnUpdate enables the command only when the current quiz is timed, then
 * resyncs the combo. Executing the command does nothing, because changes go through the combo's
 * own selection handler.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Ribbon.Items;
using Zaldaren.Undo;
using ElbeLia.Commands.TabCommands;
using Zaldaren.Design.Publish;
using Autofac;
using ElbeLia.Properties;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Commands;

namespace ElbeLia.Commands.Slides.ResultSlides
{
	internal class RibbonResultSlidesStartTimerCommand : BaseCommand, IRibbonWidgetCommand
	{
		private RibbonResultSlidesStartTimerCombo combo;

		public RibbonResultSlidesStartTimerCommand() : base()
		{
			Events = Zaldaren.Design.Commands.ProjectEvent.ShapeSelectionChanged | Zaldaren.Design.Commands.ProjectEvent.CurrentProjectChanged;
			QuickAccessKey = "S";
		}

		public RibbonResultSlidesStartTimerCombo TimerCombo
		{
			get
			{
				// The combo is created lazily on first access and given a back-reference to this
				// command. Both OnUpdate and Widget reach it through this property.
				if (combo == null)
				{
					combo = new RibbonResultSlidesStartTimerCombo();
					combo.Command = this;
				}
				return combo;
			}
		}

		protected override void OnUpdate()
		{
			var quiz = RibbonTabResultCommand.GetQuiz();
			// With no quiz, Enabled keeps its previous value.
			if (quiz != null)
			{
				Enabled = quiz.Timed;
			}
			// The combo is refreshed even when there is no quiz; its own sync then changes
			// nothing.
			TimerCombo.Update();
		}

		protected override void OnExecute(params object[] values)
		{
		}

		public override string Text
		{
			get { return ElbeLia.Properties.Resources.StartTimerColon; }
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
