/*
 * Device button that switches the responsive preview to the phone landscape layout.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPreviewDevicePhoneLandscapeCommand : RibbonPreviewDeviceCommand
{
	public override string Text => Zaldaren.Resources.Properties.Resources.PhoneLandscape;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PreviewDevicePhoneLandscapeTooltip;

	/// <summary>
	/// The phone landscape device, compared by reference in the base class to set the checked
	/// state.
	/// </summary>
	protected override ResponsivePreviewDevice Device => ResponsivePreviewDevice.PhoneLandscape;

	internal RibbonPreviewDevicePhoneLandscapeCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.DevicePhoneLandscape);
	}
}
