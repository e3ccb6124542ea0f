/*
 * Adapts a design motion path, together with the shape that owns it, to the trigger model's
 * IMotionPath.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class MotionPathWrapper : IMotionPath
    {
        private readonly Design.Shapes.MotionPaths.IMotionPath motionPath;
        private readonly IShape shape;

        public string DisplayName => motionPath.Name;

        /// <summary>
        /// Groups paths under their owner by formatting the shape's display name into the
        /// MotionPathsOnX resource.
        /// </summary>
        public string EditorGroup => string.Format(Design.Properties.Resources.MotionPathsOnX, shape.DisplayName);

        public System.Guid Guid => motionPath.Guid;

        public MotionPathWrapper(Design.Shapes.MotionPaths.IMotionPath motionPath, IShape shape)
        {
            this.motionPath = motionPath;
            this.shape = shape;
        }
    }
}
