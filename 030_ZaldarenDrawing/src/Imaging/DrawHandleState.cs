using System.Drawing.Drawing2D;
namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Always is 0, the value of an unset field.
    /// </summary>
    public enum DrawHandleState
    {
        Always,
        Never,
        Selected,

        /// <summary>Handles drawn inside the bounds instead of on them.</summary>
        InsideBounds,

        /// <summary>Handles on the vertices of the path instead of the bounds.</summary>
        Vertex,

        /// <summary>Handles drawn in black.</summary>
        Black,

        /// <summary>Handles drawn without highlighting the shape.</summary>
        ShapeNotHighlighted,

        // Other names the callers give the states above.
        None = Never,
        HideAll = Never,
        Normal = Selected,
        Default = Selected,
        Selection = Selected
    };
}
