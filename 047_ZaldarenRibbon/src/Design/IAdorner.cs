using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Design;

/// <summary>
/// Draws design-time adornments (selection marks, drop targets) over a widget.
/// </summary>
public interface IAdorner
{
    void DrawAdornments(RenderingContext context);
}
