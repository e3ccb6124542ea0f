/*
 * Ribbon entry for recolor variations, shown with the stock recolor image and an empty tooltip
 * title.
 */
using Zaldaren.Resources;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonRecolorVariationsCommand : BaseCommand
	{
		internal RibbonRecolorVariationsCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Recolor);
			Enabled = true;
		}

		public override string Text => Resources.RecolorVariationsText;

		public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
		}

		/// <summary>
		/// Enabled and visible on every update, whatever the project state.
		/// </summary>
		protected override void OnUpdate()
		{
			Enabled = true;
			Visible = true;
		}
	}
}
