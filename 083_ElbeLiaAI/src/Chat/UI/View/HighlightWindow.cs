using System;
using Zaldaren.Wpf.View;

namespace ElbeLia.AI.Chat.UI.View;

/// <summary>
/// The Show Me highlight's window: a <see cref="HighlightRegion"/> laid over the main window's client area
/// (positions are relative to that overlay), letting clicks through.
/// </summary>
internal sealed class HighlightWindow : AnchoredWindow
{
    public HighlightWindow()
    {
        IsHitTestVisible = false;
        Topmost = true;
        Content = new HighlightRegion();
    }

    public void ShowHighlightAnchored() => ShowAnchored();

    public void RemoveHighlight(Action? onRemoved = null) => HighlightRegion.RemoveHighlight(onRemoved);

    public void MoveHighlight(int x, int y, int height, int width, double duration, Action? nextAction) =>
        HighlightRegion.MoveHighlight(x, y, height, width, duration, nextAction);
}
