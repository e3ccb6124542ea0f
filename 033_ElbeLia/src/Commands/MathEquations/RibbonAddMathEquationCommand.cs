/*
 * Inserts a new math equation on the current slide from the equation dialog in add mode.
 * DesiredEquation is null, so the base command opens the dialog without prefilled data. After a
 * valid render, UpdateWithEquationData works inside one undo group. It builds the shape from the
 * SVG, fits it into a third of the slide and centres it. It then adds the shape through
 * AddShapesToGroup with the highest selected shape and tracks an analytics event. The command is
 * enabled only while EditingSlide is true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.MathEquations;
using Zaldaren.Resources;
using ElbeLia.Commands.MathEquations;

namespace ElbeLia.Commands.MathEquations;

public class RibbonAddMathEquationCommand : MathEquationCommand
{
    public override String Text => ElbeLia.Properties.Resources.AddMathEquationCommandText;

    public override String ToolTipTitle => ElbeLia.Properties.Resources.AddMathEquationCommandToolTip;

    protected override Boolean IsReplacing => false;

    protected override IMathEquation DesiredEquation => null;

    public RibbonAddMathEquationCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentProjectChanged;
        Image = StockResources.GetSharedImage(StockImages.BigAddMath);
    }

    protected override void UpdateWithEquationData(ElbeLia.MathEquations.ViewModel.EquationData equationData, String svg)
    {
        using (var undo = UndoManager.BeginUndoGrouping(Properties.Resources.MathExpressionInsertExpressionTransactionName))
        {
            // The current slide's shapes are registered with the undo group before the equation is
            // added.
            undo.Add(ProjectProvider.CurrentSlide.ActiveShapeManager.Shapes);

            var currSlide = ProjectProvider.CurrentSlideBase;
            var size = currSlide.Size;
            // The target is one third of the slide in each dimension. For example, a 960×540 slide
            // gives 320×180, and SetupEquation fits the rendered size into that box.
            var targetSize = new SizeF(size.Width / 3F, size.Height / 3F);
            var shape = currSlide.HighestSelectedShape;

            var equation = ShapeFactory.CreateShape<IMathEquation>(shape =>
            {
                // The factory callback builds the shape from the SVG, then SetupEquation sizes it
                // and copies the dialog data before the shape is centred.
                shape.InitializeFromSvg(currSlide, svg);

                SetupEquation(equationData, shape, targetSize);

                ((IShape)shape).Center();
            });

            currSlide.AddShapesToGroup(new List<IShape>
                                       {
                                           (IShape)equation
                                       }, shape);

            Zaldaren.Instances.Analytics.Track("math-equation-added", equation.BuildMathEquationAnalytics());
        }
    }

    protected override void OnUpdate()
    {
        // EditingSlide alone decides availability; the button stays visible either way.
        Enabled = EditingSlide;
        Visible = true;
    }
}
