/*
 * Device button that switches the responsive preview to the phone portrait layout.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPreviewDevicePhonePortraitCommand : RibbonPreviewDeviceCommand
{
	public override string Text => Zaldaren.Resources.Properties.Resources.PhonePortrait;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PreviewDevicePhonePortraitTooltip;

	/// <summary>
	/// The phone portrait device, compared by reference in the base class to set the checked state.
	/// </summary>
	protected override ResponsivePreviewDevice Device => ResponsivePreviewDevice.PhonePortrait;

	internal RibbonPreviewDevicePhonePortraitCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.DevicePhonePortrait);
	}
}
