/*
 * Contract returning the base CSS style attribute values that apply to a given HTML node.
 */
using System.Collections.Generic;
using Zaldaren.Text.Html;
using HtmlAgilityPack;
namespace Zaldaren.Text.TextConversion.HtmlToDocumentState
{
    public interface INodeBaseStyleProvider
    {
        IEnumerable<CssStyleAttributeValue> GetBaseStylesForNode(HtmlNode node);
    }
}
