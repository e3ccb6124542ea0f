using System;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// The paragraph that was added to, removed from or changed in a text shape.
/// </summary>
public class ParagraphEventArgs : EventArgs
{
    public ParagraphEventArgs(IParagraphShape paragraph)
    {
        Paragraph = paragraph;
    }

    public IParagraphShape Paragraph { get; }
}
