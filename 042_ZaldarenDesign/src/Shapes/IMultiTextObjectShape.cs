using Zaldaren.Design.ProjectVisitor;
using System.Collections.Generic;
using System.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Design.Rendering.TextRenderOnPictureBox;
using Zaldaren.Rendering.Text;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// A shape with several text objects to render or translate.
    /// </summary>
    public interface IMultiTextObjectShape
    {
        IEnumerable<ITextObject> TextObjects { get; }
    }
}
