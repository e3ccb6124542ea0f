/*
 * Inserts the total-slides variable in its project or menu form depending on the mode, with
 * matching labels and icon.
 */
#nullable disable

using System;

namespace ElbeLia.Commands.SlideNumberCommands;

internal sealed class RibbonInsertTotalSlidesMenuCommand : RibbonInsertSlideNumberMenuCommand
{
    public override string Text =>
        SlideNumbersMode == ElbeLia.SlideNumbers.SlideNumbersMode.Project
            ? ElbeLia.Properties.Resources.TotalSlidesInCourse
            : ElbeLia.Properties.Resources.TotalSlidesInMenu;

    public override string ToolTipTitle =>
        SlideNumbersMode == ElbeLia.SlideNumbers.SlideNumbersMode.Project
            ? ElbeLia.Properties.Resources.TotalSlidesInCourseToolTip
            : ElbeLia.Properties.Resources.TotalSlidesInMenuToolTip;

    /// <summary>
    /// Both modes use this single course transaction name.
    /// </summary>
    protected override string TransactionName => ElbeLia.Properties.Resources.TotalSlidesInCourseTransactionName;

    /// <summary>
    /// Example: if the selected variable reports Menu, the menu total variable is used even when
    /// the project itself is set to Project.
    /// </summary>
    protected override Guid VariableGuid =>
        SlideNumbersMode == ElbeLia.SlideNumbers.SlideNumbersMode.Project
            ? SlideNumbers.SlideNumberVariables.ProjectTotalSlidesVariableGuid
            : SlideNumbers.SlideNumberVariables.MenuTotalSlidesVariableGuid;

    public RibbonInsertTotalSlidesMenuCommand()
    {
        Image = ElbeLia.Properties.Resources.TotalSlideCount16x16;
    }
}
