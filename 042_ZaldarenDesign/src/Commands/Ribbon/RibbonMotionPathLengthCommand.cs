/*
 * Spinner that sets the length of lines, or of motion paths that are lines. Value changes go
 * through SetValue to the formatter context, and OnExecute does nothing. It starts hidden and
 * disabled, and it refreshes on project, slide, history and selection events.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.UI.Ribbon;
using System.Linq;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMotionPathLengthCommand : RibbonSpinnerCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.LengthColon;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.ShapeLengthToolTip;

    public RibbonMotionPathLengthCommand()
    {
        base.Enabled = false;
        base.Visible = false;
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnExecute(params object[] values)
    {
    }
        
    protected override void SetValue(float newValue)
    {
        FormatterContext.ShapeLength = newValue;
    }

    protected override void OnUpdate()
    {
        // Visible only when there is at least one shape and every shape is a line or an end point
        // whose motion path is a line.
        base.Visible = FormatterContext.Shapes.Any() && FormatterContext.Shapes.All(shape => shape is ILine || (shape as IEndPoint)?.MotionPath is ILine);
        base.Enabled = (base.Visible && Project != null) && FormatterContext.CanSize;
        // A single shape on a new layer returns early, so the spinner keeps its previous value.
        if (FormatterContext.Shapes.Count == 1 && FormatterContext.Shapes[0].Layer.New)
        {
            return;
        }
        float shapeLength = FormatterContext.ShapeLength;
        // float.MaxValue marks lengths that differ across the selection. In that case the spinner
        // shows 0 and is set to indeterminate.
        Spinner.Value = (double) ((shapeLength == float.MaxValue) ? 0f : shapeLength);
        Spinner.Indeterminate = (shapeLength == float.MaxValue);
    }
}
