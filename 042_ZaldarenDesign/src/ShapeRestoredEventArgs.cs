using Zaldaren.Design.Shapes;
using System;

namespace Zaldaren.Design
{
    /// <summary>
    /// Carries the shape being restored together with its state from before the resize, so a
    /// handler can put the shape's bounds and rotation back.
    /// </summary>
    public sealed class ShapeRestoredEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeRestoredEventArgs"/> class.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="restoreState">State of the restore.</param>
        public ShapeRestoredEventArgs(IShape shape, ShapeRestoreState restoreState)
        {
            // Neither argument is checked for null, so a null passed in here reaches every handler
            // unchanged.
            this.Shape = shape;
            this.RestoreState = restoreState;
        }

        /// <summary>
        /// Gets the <see cref="IShape"/> in question
        /// </summary>
        /// <value>The shape.</value>
        public IShape Shape { get; }

        /// <summary>
        /// Gets the restore state which is what the shape looked like before it was resized
        /// </summary>
        /// <value>The state of the restore.</value>
        public ShapeRestoreState RestoreState { get; }
    }
}
