/*
 * Thin HtmlConverter subclass that forwards its arguments unchanged and passes false as the base
 * constructor's final flag.
 */
using Zaldaren.Configuration;
using Newtonsoft.Json;
using Range = Zaldaren.Text.Range;

namespace Zaldaren.Text
{
    internal class FlashHtmlConverter : HtmlConverter
    {
        internal FlashHtmlConverter(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory, int width) :
            base(content, baseStyle, fontCache, colorFactory, width, false)
        {
        }
    }
}
