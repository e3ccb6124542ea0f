/*
 * Ribbon command that hands importing a PowerPoint presentation to the insert-slide dialog's
 * import routine.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Forms.InsertSlide;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

public class ImportPowerPointCommand : BaseCommand
{
	public override string Text => Resources.StartPageLinkImportPowerPoint;

	public override string ToolTipTitle => Resources.ImportPowerPointToolTip;

	internal ImportPowerPointCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.PowerPoint);
	}

	protected override void OnExecute(params object[] values)
	{
		InsertSlideDialog.ImportPowerPointPresentation();
	}

	protected override void OnUpdate()
	{
		// Enabled only while no project file is loading; visibility is forced on at every update.
		base.Enabled = !ProjectFileBase<IProject>.Loading;
		base.Visible = true;
	}
}
