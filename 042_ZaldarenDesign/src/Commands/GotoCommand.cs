namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Opens the Goto Command UI to change the selected slide
/// </summary>
public sealed class GotoCommand : BaseCommand
{
    internal GotoCommand()
    {
    }

    public override string Text => Resources.GotoCommandText;

    public override string ToolTipTitle => Resources.GotoCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>
    /// Always disabled and hidden, so executing it never happens from the UI.
    /// </summary>
    protected override void OnUpdate()
    {
        Enabled = false;
        Visible = false;
    }
}
