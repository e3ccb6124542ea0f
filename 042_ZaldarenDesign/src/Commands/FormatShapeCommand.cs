using Zaldaren.Design.Toolbox;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Opens the Format Shape dialog for the selected shapes (the text's context menu offers it).
/// </summary>
public sealed class FormatShapeCommand : BaseCommand
{
    internal FormatShapeCommand()
    {
        Shortcut = System.Windows.Forms.Shortcut.None;
    }

    public override string Text => Resources.AndFormatShapeDotDotDot;

    public override string ToolTipTitle => Resources.FormatShape;

    protected override void OnExecute(params object[] values)
    {
        FormatShape.Show();
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = FormatShape.CanEnableFormatShapes(FormatterContext.Shapes);
    }
}
