/*
 * Scope object that suspends layout on a shape when created and resumes it, with a layout pass,
 * when disposed; it is meant for a using block. CreateTransactionIf returns a do-nothing
 * transaction when the condition is false. The DoLayout helpers forward to PerformLayout only when
 * both elements are present.
 */
using System;

namespace Zaldaren.Design.Shapes.Layout;

internal sealed class LayoutTransaction : IDisposable
{
    private readonly IShape? shapeToLayout;

    public LayoutTransaction(IShape? shapeToLayout)
    {
        this.shapeToLayout = shapeToLayout;

        // With a null shape, nothing is suspended and Dispose does nothing.
        shapeToLayout?.SuspendLayout();
    }

    public static IDisposable CreateTransactionIf(bool condition, IShape? shapeToLayout)
    {
        return condition
            ? new LayoutTransaction(shapeToLayout)
            : new NullLayoutTransaction();
    }

    public void Dispose()
    {
        this.shapeToLayout?.ResumeLayout(true);
    }

    public static void DoLayout(IArrangedElement? elementToLayout, IArrangedElement? elementCausingLayout, string property)
    {
        if (elementCausingLayout is not null && elementToLayout is not null)
        {
            elementToLayout.PerformLayout(elementCausingLayout, property);
        }
    }

    public static void DoLayout(IShape? shape, IArrangedElement? elementCausingLayout, string property)
    {
        // A shape that is not an IArrangedElement becomes null, so no layout runs.
        DoLayout(shape as IArrangedElement, elementCausingLayout, property);
    }
}
