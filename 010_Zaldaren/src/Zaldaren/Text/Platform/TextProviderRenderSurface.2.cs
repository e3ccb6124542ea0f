// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the text-record surface
// wrote a run's Uniscribe glyphs, advances and font record into the publish's text records. The stand-in
// has no font glyph indices to record, so it records no text: a publish through this engine says so.
using System;
using System.Drawing;

namespace Zaldaren.Text.Platform
{
    internal partial class TextProviderRenderSurface
    {
        public virtual void PaintText(Run run, Color color, Size offset, int contentOffset, string underlineId)
        {
            throw new NotSupportedException("The plain stand-in of the GDI text engine records no glyph runs for publishing.");
        }
    }
}
