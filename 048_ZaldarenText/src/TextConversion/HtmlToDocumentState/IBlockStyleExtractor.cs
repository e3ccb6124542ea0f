/*
 * Contract deriving an IBlockStyle for a node from its parent's style and an optional font size.
 */
using HtmlAgilityPack;
namespace Zaldaren.Text.TextConversion.HtmlToDocumentState
{
    public interface IBlockStyleExtractor
    {
        IBlockStyle GetStyle(HtmlNode node, IBlockStyle parentStyle, float? fontSize);
    }
}
