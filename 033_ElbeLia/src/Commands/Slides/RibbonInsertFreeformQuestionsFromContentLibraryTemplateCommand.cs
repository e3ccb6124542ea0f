using System.Collections.Generic;
using System.Linq;
using Zaldaren.Resources.Properties;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Commands.Slides;

/// <summary>
/// Inserts freeform question slides based on content library templates.
/// </summary>
internal class RibbonInsertFreeformQuestionsFromContentLibraryTemplateCommand
    : RibbonInsertQuestionsFromContentLibraryTemplateCommand
{
    #region Properties

    public override string Text => ElbeLia.Properties.Resources.RibbonInsertFreeformSlideCommandText;

    protected sealed override string TransactionName => ElbeLia.Properties.Resources.RibbonInsertFreeformSlideCommandTransactionName;

    public sealed override string ToolTipTitle => ElbeLia.Properties.Resources.RibbonInsertFreeformQuestionsCommandToolTip;

    public sealed override string Heading => ElbeLia.Properties.Resources.FreeformQuestions;

    /// <summary>
    /// No slide type filter is applied; the result is narrowed by IncludedSlideTypes and the
    /// subgroup filter below.
    /// </summary>
    protected sealed override IEnumerable<SlideType> SlideTypeFiltersToApply => Enumerable.Empty<SlideType>();

    /// <summary>
    /// Keeps only layouts in the FreeformQuestions subgroup, so the gallery lists new question templates
    /// and leaves out other layouts.
    /// </summary>
    protected sealed override IEnumerable<InsertSlideLayout> InsertSlideLayouts => base.InsertSlideLayouts.Where(layout => InsertSlideLayoutData.GetSubGroup(layout) == InsertSlideSubGroups.FreeformQuestions);

    /// <summary>
    /// Only freeform question slides are included, which separates this command from the graded and
    /// survey question commands.
    /// </summary>
    protected sealed override IEnumerable<SlideType> IncludedSlideTypes => [SlideType.FreeFormQuestion];

    #endregion

    #region Construction and Destruction
    /// <summary>
    /// Public, unlike the private menu variant, so the class can be subclassed and created
    /// directly.
    /// </summary>
    public RibbonInsertFreeformQuestionsFromContentLibraryTemplateCommand()
    {
        QuickAccessKey = "FQ";
        Image = SR.GetSharedImage(SharedImages.NewFreeformQuestionSlidesFromLocalFiles);
    }
    #endregion
}

/// <summary>
/// Inserts a freeform slide based on a content library template.
/// </summary>
internal sealed class RibbonInsertFreeformQuestionsFromContentLibraryTemplateMenuCommand
    : RibbonInsertFreeformQuestionsFromContentLibraryTemplateCommand
{
    #region Properties
    public override string Text => ElbeLia.Properties.Resources.FreeformQuestionEllipses;

    /// <summary>
    /// Differs from the ribbon command only in its ellipsis label and menu image. Behavior is
    /// inherited unchanged.
    /// </summary>
    private RibbonInsertFreeformQuestionsFromContentLibraryTemplateMenuCommand()
    {
        Image = SR.GetSharedImage(SharedImages.NewFreeformQuestionSlidesFromLocalFilesMenu);
    }
    #endregion
}
