/*
 * Contract that turns one HTML node into a sequence of IBlock items, given the parent's style.
 */
using System.Collections.Generic;
using HtmlAgilityPack;
namespace Zaldaren.Text.TextConversion.HtmlToDocumentState
{
    public interface IBlockGenerator
    {
        IEnumerable<IBlock> CreateBlocks(HtmlNode node, IBlockStyle parentStyle);
    }
}
