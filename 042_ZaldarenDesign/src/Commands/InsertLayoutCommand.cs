/*
 * Insert-layout command with the theme-colors image and F1 help turned off. It refreshes on view
 * and current-project changes. It is always visible, but enabled only in slide view with a project
 * and a current slide.
 */
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.VisualStyles;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class InsertLayoutCommand : BaseCommand
{
    internal InsertLayoutCommand()
    {
        ShowF1 = false;
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.ThemeColors);
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
    }

    public override string Text => Resources.InsertLayoutCommandText;

    public override string ToolTipTitle => Resources.InsertLayoutCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = View is Views.Slide && HasProject && ProjectProvider.CurrentSlide is not null;
        Visible = true;
    }
}
