#nullable disable

using System;

namespace ElbeLia.Commands.SlideNumberCommands;

/// <summary>
/// Inserts the slides-viewed variable. It uses the project variant in Project mode and the menu
/// variant in every other mode.
/// </summary>
internal sealed class RibbonInsertSlidesViewedCommand : RibbonInsertSlideNumberMenuCommand
{
    public override string Text =>
        SlideNumbersMode == Storyline.SlideNumbers.SlideNumbersMode.Project
            ? Storyline.Properties.Resources.SlidesViewedInCourse
            : Storyline.Properties.Resources.SlidesViewedInMenu;

    public override string ToolTipTitle =>
        SlideNumbersMode == Storyline.SlideNumbers.SlideNumbersMode.Project
            ? Storyline.Properties.Resources.SlidesViewedInCourseToolTip
            : Storyline.Properties.Resources.SlidesViewedInMenuToolTip;

    /// <summary>
    /// One transaction name is used in both modes.
    /// </summary>
    protected override string TransactionName => Storyline.Properties.Resources.SlidesViewedInCourseTransactionName;

    protected override Guid VariableGuid =>
        SlideNumbersMode == Storyline.SlideNumbers.SlideNumbersMode.Project
            ? SlideNumbers.SlideNumberVariables.ProjectSlidesViewedVariableGuid
            : SlideNumbers.SlideNumberVariables.MenuSlidesViewedVariableGuid;

    public RibbonInsertSlidesViewedCommand()
    {
        Image = Storyline.Properties.Resources.ViewedSlides16x16;
    }
}
