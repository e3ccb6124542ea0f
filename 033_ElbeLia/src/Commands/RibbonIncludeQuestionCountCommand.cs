/*
 * Ribbon widget command whose widget is a RibbonIncludeCountCombo, created on first request and
 * bound back to this command. It starts disabled, has an empty label, and listens for project,
 * history and selection changes.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Commands;

namespace ElbeLia.Commands
{
	public sealed class RibbonIncludeQuestionCountCommand : BaseCommand, IRibbonWidgetCommand
	{
		private RibbonIncludeQuestionCountCommand()
		{
			Enabled = false;
			Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
            QuickAccessKey = "IN";
		}

		public override string Text
		{
			get
			{
				return string.Empty;
			}
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.IncludeQuestionToolTip; }
		}

		protected override void OnUpdate()
		{
		}

		protected override void OnExecute(params object[] values)
		{
        
		}

		public WidgetBase Widget
		{
            get { return IncludeComboBox; }
		}

        RibbonIncludeCountCombo combo;
        public RibbonIncludeCountCombo IncludeComboBox
        {
            // The combo is built once and cached, so Widget and IncludeComboBox return the same
            // instance on every read.
            get { return combo ?? (combo = new RibbonIncludeCountCombo { Command = this}); }
        }

	}
}
