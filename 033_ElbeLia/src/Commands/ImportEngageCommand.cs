/*
 * Ribbon command that hands importing an Engage interaction to the insert-slide dialog's import
 * routine.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Forms.InsertSlide;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

public class ImportEngageCommand : BaseCommand
{
	public override string Text => Resources.StartPageLinkImportEngage;

	public override string ToolTipTitle => Resources.ImportAnEngageInteraction;

	internal ImportEngageCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.ZaldarenEngage);
	}

	protected override void OnExecute(params object[] values)
	{
		InsertSlideDialog.ImportEngageInteraction();
	}

	protected override void OnUpdate()
	{
		// Available whenever no project file is loading; unlike the general import entry, the
		// current view is not checked.
		base.Enabled = !ProjectFileBase<IProject>.Loading;
		base.Visible = true;
	}
}
