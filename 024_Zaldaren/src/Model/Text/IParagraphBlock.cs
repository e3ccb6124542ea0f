using System.Drawing;

namespace Zaldaren.Model.Text;

/// <summary>
/// One laid-out paragraph of a text control: its character span, bounds, plain text and
/// formatted state.
/// </summary>
public interface IParagraphBlock
{
    int Start { get; }

    int End { get; }

    Rectangle Bounds { get; }

    string Text { get; }

    string FormattedText { get; }
}
