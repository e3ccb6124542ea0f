namespace Zaldaren.Design.Commands;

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
        // Needs slide view, a project and a current slide; executing does nothing here.
        Enabled = View is ViewMode.Slide && HasProject && ProjectProvider.CurrentSlide is not null;
        Visible = true;
    }
}
