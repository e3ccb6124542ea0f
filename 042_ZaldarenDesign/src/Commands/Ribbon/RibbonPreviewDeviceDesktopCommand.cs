/*
 * Device button that switches the responsive preview to the desktop layout.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPreviewDeviceDesktopCommand : RibbonPreviewDeviceCommand
{
	public override string Text => Zaldaren.Resources.Properties.Resources.Desktop;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PreviewDeviceDesktopTooltip;

	/// <summary>
	/// The desktop device, compared by reference in the base class to set the checked state.
	/// </summary>
	protected override ResponsivePreviewDevice Device => ResponsivePreviewDevice.Desktop;

	internal RibbonPreviewDeviceDesktopCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.DesktopForm);
	}
}
