/*
 * Base class for the preview device buttons. Each subclass names a device, executing the command
 * makes that device the responsive preview device, and the button is checked while that device is
 * current.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using System;

namespace Zaldaren.Design.Commands.Ribbon;

public abstract class RibbonPreviewDeviceCommand : BaseCommand
{
	public abstract override string Text { get; }

	public abstract override string ToolTipTitle { get; }

	protected abstract ResponsivePreviewDevice Device { get; }

	protected RibbonPreviewDeviceCommand()
	{
		base.Events |= ProjectEvent.ViewChanged | ProjectEvent.PreviewReadyChanged;
		// Every instance listens for device changes, so when one button switches the device, all
		// of the buttons run Update again.
		Instances.ResponsivePreview.DeviceChanged += ResponsivePreview_DeviceChanged;
	}

	private void ResponsivePreview_DeviceChanged(object sender, EventArgs e)
	{
		Update();
	}

	protected override void OnExecute(params object[] values)
	{
		Instances.ResponsivePreview.Device = Device;
	}

	protected override void OnUpdate()
	{
		base.Enabled = BaseCommand.HasProject && BaseCommand.View == ViewType.Preview && BaseCommand.PreviewView.Ready && !BaseCommand.PreviewView.IsPreviewingThreeSixtyDegreeImage;
		base.Visible = !BaseCommand.PreviewView.IsPreviewingThreeSixtyDegreeImage;
		// The cast to object makes this a reference comparison against the subclass's device.
		base.Checked = (object)Instances.ResponsivePreview.Device == Device;
	}
}
