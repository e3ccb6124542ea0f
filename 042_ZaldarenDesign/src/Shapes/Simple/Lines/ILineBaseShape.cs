namespace Zaldaren.Design.Shapes.Simple.Lines
{
    /// <summary>
    /// The drawn lines (straight lines, arrows, freeforms, curves and scribbles). A line shape is
    /// its own appearance callback, which is how its line style knows to keep its arrow settings.
    /// </summary>
    public interface ILineBaseShape : IDrawingShape
    {
    }
}
