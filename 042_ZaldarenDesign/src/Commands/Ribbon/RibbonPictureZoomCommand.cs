/*
 * Checkable toggle for the zoom flag of the picture being formatted. Each run flips the flag
 * inside an undo group, and the flag is shown as the checked state. The button is enabled only
 * when there is a project and a selected picture.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonPictureZoomCommand : BaseCommand
{
	public override string Text => Zaldaren.Design.Properties.Resources.ZoomNewLinePicture;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.ZoomPictureToolTip;

	protected RibbonPictureZoomCommand()
	{
		base.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
		base.Image = StockResources.GetSharedImage(StockImages.Zoom);
		base.Enabled = false;
		base.Visible = true;
		base.QuickAccessKey = "Z";
	}

	protected override void OnExecute(params object[] values)
	{
		using (UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ZoomPicture))
		{
			// Flips the current value, so each run alternates between on and off.
			FormatterContext.ZoomPicture = !FormatterContext.ZoomPicture;
		}
		Update();
	}

	protected override void OnCheckChanged(System.EventArgs e)
	{
		Execute();
	}

	protected override void OnUpdate()
	{
		base.Visible = true;
		base.Enabled = BaseCommand.HasProject && FormatterContext.Picture != null;
		// Never checked while disabled, even if the flag is set.
		base.Checked = base.Enabled && FormatterContext.ZoomPicture;
	}
}
