using Zaldaren.Design.Shapes;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes.Layout;

/// <summary>
/// Handler signature for layout engine events.
/// </summary>
public delegate void LayoutEngineEventHandler(object sender, LayoutEngineEventArgs e);

/// <summary>
/// Arranges a shape's children when a layout pass runs (the shapes' counterpart of the Windows
/// Forms layout engine). The base arranges nothing; GroupLayout fits a group to its children.
/// </summary>
public abstract class LayoutEngine
{
    /// <summary>
    /// Called when a shape is first laid out, with the bounds that were set on it.
    /// </summary>
    public virtual void InitLayout(object child, BoundsSpecified specified)
    {
        if (child is IArrangedElement element)
        {
            InitLayoutCore(element, specified);
        }
    }

    internal virtual void InitLayoutCore(IArrangedElement element, BoundsSpecified specified)
    {
    }

    /// <summary>
    /// Lays out the container; returns true when its bounds changed, so its parent needs a layout
    /// as well.
    /// </summary>
    public virtual bool Layout(object container, LayoutEngineEventArgs args)
    {
        return container is IArrangedElement element && LayoutCore(element, args);
    }

    internal virtual bool LayoutCore(IArrangedElement container, LayoutEngineEventArgs args)
    {
        return false;
    }

    /// <summary>
    /// Called for a layout request that arrives while the container's layout is suspended.
    /// </summary>
    internal virtual void ProcessSuspendedLayoutEventArgs(IArrangedElement container, LayoutEngineEventArgs args)
    {
    }
}
