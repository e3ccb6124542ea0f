namespace Zaldaren.Design.Shapes.MotionPaths
{
    /// <summary>
    /// A line motion path: a direction path whose start and end handles can be dragged.
    /// </summary>
    public interface ILineMotionPath : IDirectionMotionPath
    {
    }
}
