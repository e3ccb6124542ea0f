/*
 * A previewable web object returns a state snapshot of bounds, controls flag, window type and URL;
 * Previewing is the only settable value on that state.
 */
using Zaldaren.Enums;
using System.Drawing;

namespace Zaldaren.Design.Shapes;

public interface IWebObjectPreview
{
    IWebObjectPreviewState GetState();
}

public interface IWebObjectPreviewState
{
    RectangleF Bounds { get; }
    bool ShowControls { get; }
    BrowserWindowType BrowserWindowType { get; }
    string Url { get; }

    bool Previewing { get; set; }
}
