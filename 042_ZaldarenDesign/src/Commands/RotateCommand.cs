using System.Linq;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// The Rotate button: it holds the rotate and flip commands (its popup in the ribbon) and is
/// enabled while every selected shape can rotate.
/// </summary>
public class RotateCommand : BaseCommand
{
    protected RotateCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Rotate32x32);
        Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged;
    }

    public override string Text => Resources.RotateCommandText;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.RotateToolTip;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = FormatterContext.Shapes.Count > 0 && FormatterContext.Shapes.All(shape => shape.CanRotate);
    }
}
