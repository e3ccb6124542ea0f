using System.Drawing;

namespace Zaldaren.Model.Text;

/// <summary>
/// What recorded text elements name their font by: face, character set, size and style.
/// </summary>
public interface IFontRecordKey
{
    string FontName { get; }

    uint CharSet { get; }

    float FontSizePixels { get; }

    FontStyle FontStyle { get; }
}
