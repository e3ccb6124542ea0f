#nullable disable

using System.Drawing;

namespace ElbeLia.Commands.SlideNumberCommands;

/// <summary>
/// Menu entry for the current slide number. Its label and tooltip follow the mode, which is Project
/// or menu-based.
/// </summary>
internal class RibbonInsertSlideNumberMenuCommand : RibbonInsertSlideNumberCommand
{
    public override string Text =>
        SlideNumbersMode == Storyline.SlideNumbers.SlideNumbersMode.Project
            ? Storyline.Properties.Resources.SlideNumberInProject
            : Storyline.Properties.Resources.SlideNumberInMenu;

    public override string ToolTipTitle =>
        SlideNumbersMode == Storyline.SlideNumbers.SlideNumbersMode.Project
            ? Storyline.Properties.Resources.RibbonSlideNumberInProjectToolTip
            : Storyline.Properties.Resources.RibbonSlideNumberInMenuToolTip;

    public RibbonInsertSlideNumberMenuCommand()
    {
        // Its subclasses replace this image with their own.
        Image = Storyline.Properties.Resources.SlideNumber16x16;
    }
}
