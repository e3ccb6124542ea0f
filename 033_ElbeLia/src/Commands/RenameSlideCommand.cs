using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

/// <summary>
/// Rename command for slides, which is enabled only while a project is open and a slide is
/// selected.
/// </summary>
public sealed class RenameSlideCommand : BaseCommand
{
    internal RenameSlideCommand()
    {
        Enabled = false;
        Visible = true;
        Image = StockResources.GetSharedImage(StockImages.Rename);
        Events = ProjectEvent.CurrentSlideChanged;
        QuickAccessKey = "RS";
    }

    public override string Text => Resources.AndRename;

    public override string ToolTipTitle => Resources.RenameSlideToolTip;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        // Re-evaluated on slide selection only.
        Enabled = HasProject && ProjectProvider.CurrentSlide is not null;
        Visible = true;
    }
}
