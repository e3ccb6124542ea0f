/*
 * Device button that switches the responsive preview to the tablet portrait layout.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPreviewDeviceTabletPortraitCommand : RibbonPreviewDeviceCommand
{
	public override string Text => Zaldaren.Resources.Properties.Resources.TabletPortait;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PreviewDeviceTabletPortraitTooltip;

	/// <summary>
	/// The tablet portrait device, compared by reference in the base class to set the checked
	/// state.
	/// </summary>
	protected override ResponsivePreviewDevice Device => ResponsivePreviewDevice.TabletPortrait;

	internal RibbonPreviewDeviceTabletPortraitCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.DeviceTabletPortrait);
	}
}
