/*
 * Shape that exposes its several text objects as one enumerable sequence.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using Zaldaren.Globalization;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes
{
    public interface IMultiTextObjectShape
    {
        IEnumerable<ITextObject> TextObjects { get; }
    }
}
