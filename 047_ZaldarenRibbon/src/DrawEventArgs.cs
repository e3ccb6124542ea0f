using System;
using System.Drawing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon;

/// <summary>
/// Contains information about a drawing operation.
/// </summary>
public class DrawEventArgs : EventArgs {

    private RenderingContext renderingContext;

    internal DrawEventArgs(RenderingContext renderingContext) {
        this.renderingContext = renderingContext;
    }

    internal DrawEventArgs(RenderingContext renderingContext, DrawState state, Rectangle bounds) : this(renderingContext) {
        State = state;
        Bounds = bounds;
    }

    /// <summary>
    /// Gets the rendering context for the drawing operation.
    /// </summary>
    public RenderingContext RenderingContext {
        get {
            return renderingContext;
        }
    }

    /// <summary>The rendering context for the drawing operation (as <see cref="RenderingContext"/>).</summary>
    public RenderingContext Context => renderingContext;

    /// <summary>The state the item is drawn in.</summary>
    public DrawState State { get; }

    /// <summary>The bounds of the drawn content.</summary>
    public Rectangle Bounds { get; }
}
