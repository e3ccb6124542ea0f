/*
 * Slide-number menu entry whose text and tooltip switch on whether the mode is Project. It keeps
 * the base variable and transaction name, and the total-slides and slides-viewed commands derive
 * from it.
 */
#nullable disable

using System.Drawing;

namespace ElbeLia.Commands.SlideNumberCommands;

internal class RibbonInsertSlideNumberMenuCommand : RibbonInsertSlideNumberCommand
{
    public override string Text =>
        SlideNumbersMode == ElbeLia.SlideNumbers.SlideNumbersMode.Project
            ? ElbeLia.Properties.Resources.SlideNumberInProject
            : ElbeLia.Properties.Resources.SlideNumberInMenu;

    public override string ToolTipTitle =>
        SlideNumbersMode == ElbeLia.SlideNumbers.SlideNumbersMode.Project
            ? ElbeLia.Properties.Resources.RibbonSlideNumberInProjectToolTip
            : ElbeLia.Properties.Resources.RibbonSlideNumberInMenuToolTip;

    public RibbonInsertSlideNumberMenuCommand()
    {
        Image = ElbeLia.Properties.Resources.SlideNumber16x16;
    }
}
