/*
 * Import menu entry with an icon and an empty tooltip title. Its execute does nothing, and its
 * update only decides whether it is available.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.AI.Chat.Agents;

namespace ElbeLia.Commands;

public sealed class ImportCommand : BaseCommand
{
	public override string Text => Resources.AndImport;

	public override string ToolTipTitle => string.Empty;

	internal ImportCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.Import);
	}

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnUpdate()
	{
		// Disabled in the Engage and Social views and while a project file is loading.
		base.Enabled = BaseCommand.View != Zaldaren.Design.UI.ViewType.Engage && BaseCommand.View != Zaldaren.Design.UI.ViewType.Social && !ProjectFileBase<IProject>.Loading;
		base.Visible = true;
	}
}
