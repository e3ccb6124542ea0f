/*
 * Mutable event data for drawing an answer: the target size, the text or RTF content, the
 * plain-text font and color, and flags for forcing the color or font and for auto-fitting.
 */
using System;
using System.Drawing;

namespace Zaldaren.Design.Shapes;

public sealed class AnswerDrawEventArgs : EventArgs
{
    public Size Size { get; set; }

    public string TextOrRtf { get; set; }

    public Font PlainTextFont { get; set; }

    public Color PlainTextColor { get; set; }

    public bool ForceColor { get; set; }

    public bool AutoFit { get; set; }

    public bool ForceFont { get; set; }
}
