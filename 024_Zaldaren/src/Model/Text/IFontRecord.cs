using System.Drawing;

namespace Zaldaren.Model.Text;

/// <summary>
/// A font recorded from laid-out text for publishing: the face asked for, and whether bold or
/// italic had to be simulated. TagData carries what the rendering engine knows of the face.
/// </summary>
public interface IFontRecord
{
    string FontName { get; }

    uint CharSet { get; }

    float FontSizePixels { get; }

    FontStyle FontStyle { get; }

    bool? SimulateBold { get; }

    bool? SimulateItalic { get; }

    object TagData { get; }
}
