/*
 * Ribbon entry for randomizing a group, with its text, tooltip, shuffle image and the two-letter
 * quick access key RG. It listens for current-project and history changes.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
	public sealed class RibbonRandomizeGroupCommand : BaseCommand
	{
		internal RibbonRandomizeGroupCommand()
		{
			Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.HistoryChanged | ProjectEvent.None | ProjectEvent.None;
			Image = StockResources.GetSharedImage(StockImages.ShufflePng);
			QuickAccessKey = "RG";
		}

		#region Properties

		public override string Text => ElbeLia.Properties.Resources.RandomizeNewlineGroup;

		public override string ToolTipTitle => ElbeLia.Properties.Resources.RandomizeGroupToolTip;

		#endregion

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
		}

	}
}
