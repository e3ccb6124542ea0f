/*
 * Ribbon sound preview button whose enabled and checked state come from SoundPreviewCommand; it
 * refreshes on project, slide and shape selection changes. After the base update it forces the
 * button visible. While enabled, it shows the muted icon when checked and the speaker icon
 * otherwise; a disabled button keeps its last icon.
 */
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonSoundPreviewCommand : SoundPreviewCommand
	{
		private RibbonSoundPreviewCommand()
		{
			Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
			Image = StockResources.GetSharedImage(StockImages.Speaker);
			Enabled = false;
			Visible = true;
		}

		public override string Text => Resources.Preview;

		public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.SoundPreviewToolTip;

        protected override void OnUpdate()
		{
			base.OnUpdate();

			Visible = true;

			if (Enabled)
			{
	            Image = StockResources.GetSharedImage(Checked ? StockImages.Muted : StockImages.Speaker);
			}
		}
    }
}
