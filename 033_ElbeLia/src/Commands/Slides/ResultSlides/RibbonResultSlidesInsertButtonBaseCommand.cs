using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Triggers;

namespace ElbeLia.Commands.Slides.ResultSlides;

/// <summary>
/// Shared base for ribbon commands that draw a result button on a result slide; subclasses choose
/// the button kind through ResultType.
/// </summary>
internal abstract class RibbonResultSlidesInsertButtonBaseCommand :
    RibbonResultSlidesInsertShapeBaseCommand
{
    protected abstract ResultButtons ResultType { get; }

    internal RibbonResultSlidesInsertButtonBaseCommand()
    {
        // Fixes the drawn shape type for every subclass, so subclass constructors only set their
        // image and key.
        ShapeType = typeof(ResultButtonShape);
    }

    /// <summary>
    /// The undo transaction takes the same name as the ribbon label.
    /// </summary>
    protected override string TransactionName => Text;

    /// <summary>
    /// ResultType is read here, when the shape is created, so a subclass whose ResultType depends
    /// on the current selection uses the value in effect at that moment.
    /// </summary>
    protected override IShape CreateShape(ISlideBase slide)
    {
        return ShapeFactory.Create<ResultButtonShape>(shape => shape.Initialize(slide, ResultType));
    }
}
