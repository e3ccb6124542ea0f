using System.Drawing;

namespace Zaldaren.Capture.InputEvents.Interfaces;

/// <summary>
/// The font of a control that was typed into.
/// </summary>
public interface IFontDescriptor
{
    string Name { get; set; }
    float Size { get; set; }
    GraphicsUnit Unit { get; set; }
    FontStyle Style { get; set; }
    float InternalLeading { get; set; }
    Font GetFont();
}
