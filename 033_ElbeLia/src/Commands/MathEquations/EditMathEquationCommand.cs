/*
 * Edits the single selected math equation. It reopens the equation dialog in replace mode and
 * swaps the shape for one built from the newly rendered SVG. DesiredEquation supplies the
 * selection to the base command's OnExecute. After a valid render, OnExecute calls
 * UpdateWithEquationData. That method registers the old shape with an undo group, replaces it, and
 * reapplies the dialog data at the old size.
 */
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.MathEquations;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using ElbeLia.Commands.MathEquations;
using ElbeLia.MathEquations.View;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.Commands.MathEquations;

public class EditMathEquationCommand : MathEquationCommand
{
    public override string Text => Properties.Resources.EditMathEquationCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override bool IsReplacing => true;

    protected override IMathEquation DesiredEquation
    {
        get
        {
            var shapes = FormatterContext.Shapes;

            // Yields null unless exactly one shape is selected and that shape is an IMathEquation.
            // With two shapes selected, or one non-equation shape, the command is hidden and
            // disabled.
            return shapes.Count == 1 ? shapes.SingleOrDefault() as IMathEquation : null;
        }
    }

    public EditMathEquationCommand()
    {
        Image = new Bitmap(StockResources.GetSharedImage(StockImages.SmallEditMath), new Size(16, 16));
    }

    protected override void OnUpdate()
    {
        var visible = DesiredEquation is not null;
        Visible = visible;
        Enabled = visible;
    }

    protected override void UpdateWithEquationData(ElbeLia.MathEquations.ViewModel.EquationData equationData, String svg)
    {
        var equation = DesiredEquation;
        // The size is captured before replacement, so the new shape is fitted into the original
        // shape's size.
        var size = ((IShape)equation).Size;

        using (var undo = UndoManager.BeginUndoGrouping(Properties.Resources.MathExpressionEditExpressionTransactionName))
        {
            // The existing equation is registered with the undo group before ReplaceWithSvg
            // changes it.
            undo.Add(equation);

            var newEquationShape = equation.ReplaceWithSvg(svg);

            SetupEquation(equationData, newEquationShape, size);
        }
    }
}
