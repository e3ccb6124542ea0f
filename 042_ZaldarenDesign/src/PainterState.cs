/*
 * Captures a shape's appearance, opacity and colour key when constructed, while holding the shape
 * itself only weakly.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.Serialization;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Model;
using System.Drawing;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    /// <summary>
    /// Encapsulates the format of a shape.
    /// </summary>
    public sealed class PainterState : IStreamingContext
    {
        /// <summary>
        /// Weak so this state does not keep the shape alive; Shape, and with it Renderer, become
        /// null once the shape is collected.
        /// </summary>
        private readonly WeakReference wf;
        public IShape Shape => wf.IsAlive ? wf.Target as IShape : null;
        public IAppearance Appearance { get; }
        public float Opacity { get; }
        public Color ColorKey { get; }
        public bool IncludeText { get; }
        public IShapeRenderer Renderer => this.Shape?.Renderer;

        public PainterState(IShape shape, bool includeText)
        {
            wf = new WeakReference(shape);
            // Chooses the source: Appearance when the shape's slide implements IShapeState,
            // otherwise InternalAppearance. Either is copied through ObjectCloner with this state
            // passed as the streaming context and the same copy options.
            if (shape.Slide is IShapeState)
            {
                this.Appearance = ObjectCloner.Clone<IAppearance>(shape.Appearance, new StreamingContext(StreamingContextStates.Clone, this), CopyOptions.CloneSlideAppearance);
            }
            else
            {   
                this.Appearance = ObjectCloner.Clone<IAppearance>(shape.InternalAppearance, new StreamingContext(StreamingContextStates.Clone, this), CopyOptions.CloneSlideAppearance);              
            }
 
            this.Opacity = shape.Opacity;
            this.ColorKey = shape.ColorKey;
            this.IncludeText = includeText;
        }
    }
}
