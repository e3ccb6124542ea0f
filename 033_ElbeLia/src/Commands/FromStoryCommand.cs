/*
 * Ribbon command that imports a Storyline project by handing the work to the insert-slide dialog's
 * import routine.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Forms.InsertSlide;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

public class FromStoryCommand : BaseCommand
{
	public override string Text => Resources.ImportStoryline;

	public override string ToolTipTitle => Resources.ImportAStorylineProject;

	internal FromStoryCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.Storyline);
	}

	protected override void OnUpdate()
	{
		// Disabled while any project file is loading; visibility is set back to true on every
		// update.
		base.Enabled = !ProjectFileBase<IProject>.Loading;
		base.Visible = true;
	}

	protected override void OnExecute(params object[] values)
	{
		InsertSlideDialog.ImportStorylineProject();
	}
}
