/*
 * Label-style ribbon command showing the Include text with an empty tooltip title. It starts
 * disabled and subscribes to project, history and selection events.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon.Items;

namespace ElbeLia.Commands
{
	public sealed class RibbonIncludeQustionsCountLabelCommand : BaseCommand
	{
		private RibbonIncludeQustionsCountLabelCommand()
		{
			Enabled = false;
			Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
		}
		public override string Text
		{
			get { return Properties.Resources.IncludeColon; }
		}

		public override string ToolTipTitle
		{
			get { return string.Empty; }
		}

		protected override void OnUpdate()
		{
		}

		protected override void OnExecute(params object[] values)
		{
		}
	}
}
