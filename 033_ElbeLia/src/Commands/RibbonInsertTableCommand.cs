/*
 * Opens the insert-table popup through the RibbonInsertControlsCommand base, which builds and
 * caches it. Unlike the other controls commands, its constructor is public. It sets the image,
 * quick-access key T and labels.
 */
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands
{
	public class RibbonInsertTableCommand : RibbonInsertControlsCommand
	{
		public override string Text
		{
			get { return Properties.Resources.InsertTableCommandText; }
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.InsertTableCommandTooltipText; }
		}

		public RibbonInsertTableCommand()
		{
            Image = SR.GetSharedImage(SharedImages.Base144);
            QuickAccessKey = "T";
		}

	    protected override RibbonPopup BuildPopupInstance()
	    {
	        return new InsertTablePopup();
	    }
	}
}
