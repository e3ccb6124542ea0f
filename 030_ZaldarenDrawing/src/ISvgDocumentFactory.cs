using System.Drawing;
using System.IO;
using Zaldaren.Configuration.Extensions.Paths;
using Zaldaren.Drawing.Svg.Extensions;
using Svg;
using Zaldaren.Resources;
using Zaldaren.Logging;
using Zaldaren.Model.Review.Comments;
using Zaldaren.Resources.Icons;
using Resvg;
using System.Drawing.Imaging;
using Zaldaren.Drawing.Extensions;
using Size = System.Drawing.Size;
using SizeF = System.Drawing.SizeF;

namespace Zaldaren.Drawing
{
    /// <summary>
    /// Two sources for a document, a file path or an open stream; both return ISvgDocument.
    /// </summary>
    public interface ISvgDocumentFactory
    {
        ISvgDocument Open(string filePath);
        ISvgDocument Open(System.IO.Stream stream);
    }
}
