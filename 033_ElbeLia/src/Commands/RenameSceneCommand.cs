using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

/// <summary>
/// Rename command for scenes, which is enabled only while a project is open and a scene is
/// selected.
/// </summary>
public sealed class RenameSceneCommand : BaseCommand
{
    internal RenameSceneCommand()
    {
        Enabled = false;
        Visible = true;
        Image = StockResources.GetSharedImage(StockImages.Rename);
        Events = ProjectEvent.CurrentSceneChanged;
        QuickAccessKey = "R";
    }

    public override string Text => Resources.AndRename;

    public override string ToolTipTitle => Resources.RenameSceneToolTip;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        // Re-evaluated on scene selection only.
        Enabled = HasProject && ProjectProvider.CurrentScene is not null;
        Visible = true;
    }
}
