/*
 * Opens an ISvgDocument either from a file path or from a stream; both overloads return the same
 * interface.
 */
using System.Drawing;
using System.IO;
using Svg;
using Zaldaren.Resources;
using System.Drawing.Imaging;
using Size = System.Drawing.Size;
using SizeF = System.Drawing.SizeF;

namespace Zaldaren.Drawing
{
    public interface ISvgDocumentFactory
    {
        ISvgDocument Open(string filePath);
        ISvgDocument Open(System.IO.Stream stream);
    }
}
