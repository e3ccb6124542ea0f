namespace Zaldaren.Design.Shapes.MotionPaths
{
    /// <summary>
    /// A turn motion path: a direction path whose start and end handles can be dragged.
    /// </summary>
    public interface ITurnMotionPath : IDirectionMotionPath
    {
    }
}
