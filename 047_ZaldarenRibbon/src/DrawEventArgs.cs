using System;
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

    /// <summary>
    /// Gets the rendering context for the drawing operation.
    /// </summary>
    public RenderingContext RenderingContext {
        get {
            return renderingContext;
        }
    }
}
