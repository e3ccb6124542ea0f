/*
 * Adapts a design motion path and the shape that owns it to the trigger IMotionPath interface. It
 * passes the name and Guid through and groups entries in an editor under a label built from the
 * shape's display name.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using MD = Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class MotionPathWrapper : IMotionPath
    {
        private readonly MD.Shapes.MotionPaths.IMotionPath motionPath;
        private readonly IShape shape;

        /// <inheritdoc />
        public string DisplayName => motionPath.Name;

        /// <inheritdoc />
        public string EditorGroup => string.Format(MD.Properties.Resources.MotionPathsOnX, shape.DisplayName);

        /// <inheritdoc />
        public Guid Guid => motionPath.Guid;

        public MotionPathWrapper(MD.Shapes.MotionPaths.IMotionPath motionPath, IShape shape)
        {
            this.motionPath = motionPath;
            this.shape = shape;
        }
    }
}
