/*
 * Inserts the slides-viewed variable, choosing the project or menu variant by mode, and relabels
 * the entry and its tooltip to match.
 */
#nullable disable

using System;

namespace ElbeLia.Commands.SlideNumberCommands;

internal sealed class RibbonInsertSlidesViewedCommand : RibbonInsertSlideNumberMenuCommand
{
    public override string Text =>
        SlideNumbersMode == ElbeLia.SlideNumbers.SlideNumbersMode.Project
            ? ElbeLia.Properties.Resources.SlidesViewedInCourse
            : ElbeLia.Properties.Resources.SlidesViewedInMenu;

    public override string ToolTipTitle =>
        SlideNumbersMode == ElbeLia.SlideNumbers.SlideNumbersMode.Project
            ? ElbeLia.Properties.Resources.SlidesViewedInCourseToolTip
            : ElbeLia.Properties.Resources.SlidesViewedInMenuToolTip;

    /// <summary>
    /// Both modes use this single course transaction name.
    /// </summary>
    protected override string TransactionName => ElbeLia.Properties.Resources.SlidesViewedInCourseTransactionName;

    /// <summary>
    /// Example: with no selected variable and no project open, the mode falls back to Project, so
    /// the project slides-viewed variable is inserted.
    /// </summary>
    protected override Guid VariableGuid =>
        SlideNumbersMode == ElbeLia.SlideNumbers.SlideNumbersMode.Project
            ? SlideNumbers.SlideNumberVariables.ProjectSlidesViewedVariableGuid
            : SlideNumbers.SlideNumberVariables.MenuSlidesViewedVariableGuid;

    public RibbonInsertSlidesViewedCommand()
    {
        Image = ElbeLia.Properties.Resources.ViewedSlides16x16;
    }
}
