/*
 * Put receives content with a base block style and font, colour and text-style factories; Get
 * returns content or null and outputs the format found.
 */
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text {
    public interface IClipboard {
        void Put(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory, ITextStyleFactory textStyleFactory);
        IContent? Get(out TextDataFormat? textDataFormat, PasteFormatting pasteFormatting);
    }
}
