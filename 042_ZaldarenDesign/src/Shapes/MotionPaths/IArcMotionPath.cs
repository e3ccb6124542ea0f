namespace Zaldaren.Design.Shapes.MotionPaths
{
    /// <summary>
    /// A arc motion path: a direction path whose start and end handles can be dragged.
    /// </summary>
    public interface IArcMotionPath : IDirectionMotionPath
    {
    }
}
