/*
 * Slide-adding ribbon command whose popup is created on the first read of Popup and then reused;
 * GetPopup returns that same field, so Popup must be read first.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.Slides;

internal class RibbonAddSlideCommand : RibbonNewSlideCommand
{
    private RibbonAddSlidePopup? popup;

    public override IRibbonPopup Popup
    {
        get
        {
            return popup ??= new RibbonAddSlidePopup();
        }
    }

    public RibbonAddSlidePopup GetPopup()
    {
        return popup!;
    }
}
