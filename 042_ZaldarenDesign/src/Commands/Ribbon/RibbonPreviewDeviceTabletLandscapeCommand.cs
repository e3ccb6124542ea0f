/*
 * Device button that switches the responsive preview to the tablet landscape layout.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPreviewDeviceTabletLandscapeCommand : RibbonPreviewDeviceCommand
{
	public override string Text => Zaldaren.Resources.Properties.Resources.TabletLandscape;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PreviewDeviceTabletLandscapeTooltip;

	/// <summary>
	/// The tablet landscape device, compared by reference in the base class to set the checked
	/// state.
	/// </summary>
	protected override ResponsivePreviewDevice Device => ResponsivePreviewDevice.TabletLandscape;

	internal RibbonPreviewDeviceTabletLandscapeCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.DeviceTabletLandscape);
	}
}
