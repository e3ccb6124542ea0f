using System;
using System.Drawing;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Provides the ribbon spinner used by the X location spinner
/// </summary>
public class RibbonShapeLocationXCommand : RibbonShapeLocationBaseCommand
{
    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Properties.Resources.XColon;

    /// <summary>
    /// Gets the tool tip title.
    /// </summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle => Properties.Resources.XLocation;

    /// <summary>
    /// Gets the shape location value.
    /// </summary>
    /// <value>The shape location value.</value>
    protected override float ShapeLocationValue => FormatterContext.ShapeLocation.X;

    /// <summary>
    /// Called when [spinner value changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="eventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected override void OnSpinnerValueChanged(object sender, EventArgs eventArgs)
    {
        // The shared ref group merges repeated spins into one undo entry until the text box is
        // validated.
        using (UndoManager.BeginUndoGrouping(ref undoGroup, Properties.Resources.MoveObject, () => undoGroup = null))
        {
            // Only X changes; Y is read back from the current location so it stays the same.
            FormatterContext.ShapeLocation = new PointF(Spinner.ValueAsFloat, FormatterContext.ShapeLocation.Y);
        }
    }
}
