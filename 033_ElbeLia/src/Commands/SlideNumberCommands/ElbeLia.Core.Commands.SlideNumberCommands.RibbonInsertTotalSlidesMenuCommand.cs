#nullable disable

using System;

namespace ElbeLia.Commands.SlideNumberCommands;

/// <summary>
/// Inserts the total-slides variable. It uses the project variant in Project mode and the menu
/// variant in every other mode.
/// </summary>
internal sealed class RibbonInsertTotalSlidesMenuCommand : RibbonInsertSlideNumberMenuCommand
{
    public override string Text =>
        SlideNumbersMode == Storyline.SlideNumbers.SlideNumbersMode.Project
            ? Storyline.Properties.Resources.TotalSlidesInCourse
            : Storyline.Properties.Resources.TotalSlidesInMenu;

    public override string ToolTipTitle =>
        SlideNumbersMode == Storyline.SlideNumbers.SlideNumbersMode.Project
            ? Storyline.Properties.Resources.TotalSlidesInCourseToolTip
            : Storyline.Properties.Resources.TotalSlidesInMenuToolTip;

    /// <summary>
    /// One transaction name is used in both modes.
    /// </summary>
    protected override string TransactionName => Storyline.Properties.Resources.TotalSlidesInCourseTransactionName;

    protected override Guid VariableGuid =>
        SlideNumbersMode == Storyline.SlideNumbers.SlideNumbersMode.Project
            ? SlideNumbers.SlideNumberVariables.ProjectTotalSlidesVariableGuid
            : SlideNumbers.SlideNumberVariables.MenuTotalSlidesVariableGuid;

    public RibbonInsertTotalSlidesMenuCommand()
    {
        Image = Storyline.Properties.Resources.TotalSlideCount16x16;
    }
}
