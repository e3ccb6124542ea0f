/*
 * Height spinner for motion paths. After the base update, it hides itself if any shape being
 * formatted is an IDummyShape or an ILine.
 */
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.UI.Ribbon;
using System.Linq;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMotionPathHeightCommand : RibbonShapeHeightCommand
{
    protected override void OnUpdate()
    {
        base.OnUpdate();
        base.Visible = (!FormatterContext.ShapesToFormat.ToArray().OfType<IDummyShape>().Any() && !FormatterContext.ShapesToFormat.ToArray().OfType<ILine>().Any());
    }
}
