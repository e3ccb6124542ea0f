/*
 * Base for the math equation commands. It runs the equation dialog and hands a valid render to the
 * subclass. OnExecute prefills the dialog from DesiredEquation when there is one. It stops if the
 * dialog gives no result or an invalid render. Otherwise it passes the chosen data and SVG to
 * UpdateWithEquationData. Afterwards it refreshes the main form's editing context if the slide
 * view is visible. SetupEquation is shared by subclasses to size a shape and copy the dialog data
 * onto it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.MathEquations;
using Zaldaren.Drawing;
using ElbeLia.MathEquations.View;
using ElbeLia.MathEquations.ViewModel;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Design;

namespace ElbeLia.Commands.MathEquations;

public abstract class MathEquationCommand : BaseCommand
{
    protected abstract IMathEquation DesiredEquation { get; }

    protected abstract Boolean IsReplacing { get; }

    protected MathEquationCommand()
    {
        Enabled = true;
        Visible = true;
    }

    protected override void OnExecute(params Object[] values)
    {
        var equation = DesiredEquation;

        // With no equation, as when adding, the dialog receives null. Otherwise the markup,
        // language, descriptions and colour come from the current shape.
        var existingEquationData = equation is null
            ? null
            : new EquationData
              {
                  Markup = equation.Markup,
                  MarkupLanguage = equation.MarkupLanguage,
                  ShortDescription = ((IShape)equation).AltText,
                  LongDescription = equation.LongDescription,
                  DefaultColor = ((IShape)equation).Appearance.ForeColor
              };

        var result = MathEquationDialog.ShowDialog(MainForm.Handle, IsReplacing, existingEquationData);

        var renderResult = result?.RenderResult;

        // One check covers a null dialog result, a null render result, and IsValid being false.
        if (renderResult?.IsValid is not true)
        {
            return;
        }

        var equationData = result.EquationData;
        var svg = renderResult.Svg;

        UpdateWithEquationData(equationData, svg);

        // deal with possible main form menu
        if (SlideView is { Visible: true, ParentForm: MainFormBase mainForm })
        {
            mainForm.UpdateEditingContext(true);
        }
    }

    protected abstract void UpdateWithEquationData(EquationData equationData, String svg);

    protected static void SetupEquation(EquationData equationData, IMathEquation shape, SizeF targetSize)
    {
        // The shape's current size is fitted into targetSize by ScaleToFit. The dialog's markup,
        // language, descriptions and colour are then copied onto the shape.
        var size = ((IShape)shape).Size;

        ((IShape)shape).Size = size.ScaleToFit(targetSize);

        shape.Markup = equationData.Markup;
        shape.MarkupLanguage = equationData.MarkupLanguage;
        ((IShape)shape).AltText = equationData.ShortDescription;
        shape.LongDescription = equationData.LongDescription;
        ((IShape)shape).Appearance.ForeColor = equationData.DefaultColor;
    }
}
