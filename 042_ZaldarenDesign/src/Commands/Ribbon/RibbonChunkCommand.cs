namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Base for ribbon group labels: empty text, and executing does nothing.
/// </summary>
public class RibbonChunkCommand : BaseCommand
{
    protected RibbonChunkCommand()
    {
    }

    /// <summary>
    /// Gets the text associated with this command.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
    }
    
    /// <summary>
    /// Always enabled, and therefore always visible; subclasses narrow these states after calling
    /// the base.
    /// </summary>
    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = Enabled;
    }
}
