/*
 * Contract for supplying an info button: its content id and text, its bounds, how it is painted
 * and what a click does.
 */
using System.Drawing;
using System.Runtime.Versioning;
using Zaldaren;

namespace ElbeLia.Ai.SidePanel;

[SupportedOSPlatform("windows")]
public interface IInfoButtonProvider
{
    InProductContentId? InfoButtonContentId { get; }
    string InfoButtonText { get; }
    Rectangle GetInfoButtonRectangle();
    void PaintInfoButton(Graphics graphics, Rectangle rect);
    void HandleInfoButtonClick();
}
