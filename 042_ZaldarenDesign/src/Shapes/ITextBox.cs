/*
 * Declares a text box with a hyperlink list and a method that adds hyperlinks to exported text
 * data.
 */
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
namespace Zaldaren.Design.Shapes;

public interface ITextBox : ITextBoxBase
{
    IHyperlinkList Hyperlinks { get; }
    /// <summary>
    /// paragraphBounds is optional and takes default(RectangleF) when omitted.
    /// </summary>
    void AddHyperlinks(bwStageObject stageObj, bwTextData textData, IHyperlinkList hyperlinkTable, RectangleF paragraphBounds = default);

}
